/*
 * Turns .NET values into text for geometry scripts and finds the geometry part that commands act
 * on. GetScriptCommand builds a call of the form "name = Method(arg, arg);" and passes each
 * argument to AppendScriptFromObject, which picks a format by runtime type and recurses into
 * lists. The workspace service field is static, so every subclass shares it. It is filled only
 * when an instance is constructed, so GetCurrentGeometryPart needs at least one construction
 * first. The small converters map loose inputs such as coordinates, axis letters and restriction
 * signs to strings or enums.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using QuantityTypes;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
// ReSharper disable once InconsistentNaming
public abstract class GeometryScriptCommandsBase
{
    private static IWorkspaceService _workspaceService;

    protected GeometryScriptCommandsBase()
    {
        // Each new instance resolves the service again and replaces the shared value.
        _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
    }

    protected static GeometryPartConceptModel GetCurrentGeometryPart()
    {
        // A null service, a null workspace, or a current item of another type all give null here
        // and end in the exception below.
        var part = _workspaceService?.CurrentWorkspace?.CurrentItem as GeometryPartConceptModel;
        if (part is null) // check if there is no open tab
        {
            throw new Exception("Unable to create geometry. No current geometry part found.");
        }
        return part;
    }

    public static GeometryPartConceptModel GetGlobalGeometryPart()
    {    	
        // Reads the 3D model from the plugin workspace instance rather than from the current item
        // that the workspace service reports.
        var myCurrentWorkpace = PluginWorkspace.CurrentInstance();
        var  model = myCurrentWorkpace.Current3DModel;
        if (model is null || model is not GeometryPartConceptModel)
        {
            throw new Exception("Unable to create geometry. No global geometry part found.");
        }
        return model as GeometryPartConceptModel;
    }
    /// <summary>
    /// Values that carry their own units keep their own text, while bare numbers get " m" appended:
    /// an int 5 gives "5 m" and a double 2.5 gives "2.5 m" with a dot in any culture. Null and any
    /// type not listed give an empty string.
    /// </summary>
    public static string CoordinateConverter(object coordinate)//Can be expanded to other types if there a need.
    {
        switch (coordinate)
        {
            case Length length:
                return length.ToString();
            case LengthParameter lengthParameter:
                return lengthParameter.Expression;
            case DynamicObject dynamicObject:
                return dynamicObject.GetValue().ToString();
            case IGridLine gridLine:
                return gridLine.GetScriptExpression();
            case string s:
                return s;
            case int:
                return $"{coordinate} m";
            case double d:
                return $"{d.ToString(CultureInfo.InvariantCulture)} m";
            case float f:
                return $"{f.ToString(CultureInfo.InvariantCulture)} m";
        }

        return string.Empty;
    }

    //Gets a list of type T from an inputobject as a DynamicArray.
    protected static List<T> GetListOfType<T>(object initialLimits) =>
        DynamicArray.ToObjectArray(initialLimits).Where(a => a is T).Cast<T>().ToList();
    /// <summary>
    /// Returns null for anything that is not a PointConcept, including null.
    /// </summary>
    protected static PointConcept PointConverter(object point) => point as PointConcept;

    /// <summary>
    /// Matches one letter, ignoring case, so "x" and "X" both give X. Null, empty or longer strings
    /// give Undefined.
    /// </summary>
    protected static EnumCoordinate StringToEnumCoordinate(string str)
    {
        if (string.Equals(str, "x", StringComparison.OrdinalIgnoreCase))
            return EnumCoordinate.X;

        if (string.Equals(str, "y", StringComparison.OrdinalIgnoreCase))
            return EnumCoordinate.Y;

        if (string.Equals(str, "z", StringComparison.OrdinalIgnoreCase))
            return EnumCoordinate.Z;

        return EnumCoordinate.Undefined;
    }

    /// <summary>
    /// Exact ordinal match on a single sign, so "&gt;=", " &gt;" or null give Undefined.
    /// </summary>
    protected static GeometryRestrictions StringToEnumRestriction(string str)
    {
        if (string.Equals(str, ">"))
            return GeometryRestrictions.GreaterThan;

        if (string.Equals(str, "<"))
            return GeometryRestrictions.LessThan;

        return GeometryRestrictions.Undefined;
    }

    /// <summary>
    /// Resolves the service fresh on each call instead of using the shared field. Returns null when
    /// the current workspace is not a PluginWorkspace, and GetScriptCommand then writes no
    /// assignment.
    /// </summary>
    public static string GetScriptableName(string suggestedName)
    {
        var workspace =
            ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
        return workspace?.SuggestConceptName(suggestedName);
    }

    /// <summary>
    /// Example: if the workspace suggests "Deck1", GetScriptCommand("CreatePoint", "Deck", 2.5,
    /// true) gives "Deck1 = CreatePoint(2.5, true);". A null or empty suggested name leaves the
    /// assignment prefix out. Arguments are separated by ", " with none after the last.
    /// </summary>
    public static string GetScriptCommand(string methodName, string suggestedReturnedName,
    params object[] parameters)
    {
        var resultBuilder = new StringBuilder();

        if (!string.IsNullOrEmpty(suggestedReturnedName))
        {
            var variableName = GetScriptableName(suggestedReturnedName);
            if (variableName is not null)
            {
                resultBuilder.Append(variableName);
                resultBuilder.Append(" = ");
            }
        }

        resultBuilder.Append(methodName);
        resultBuilder.Append("(");

        for (var i = 0; i < parameters.Length; i++)
        {
            var parameter = parameters[i];
            AppendScriptFromObject(resultBuilder, parameter);

            if (i < parameters.Length - 1)
            {
                resultBuilder.Append(", ");
            }
        }

        resultBuilder.Append(");");

        return resultBuilder.ToString();
    }

    /// <summary>
    /// Checks types in a fixed order and the first match wins, so an object that is both a Concept
    /// and an IScriptableLimit is written by its ScriptableName. Lists recurse through this method,
    /// so nested lists and object arrays become nested brackets.
    /// </summary>
    private static void AppendScriptFromObject(StringBuilder builder, object parameter)
    {
        if (parameter is null)
        {
            builder.Append("null");
            return;
        }

        if (parameter is ParameterWithScriptingExpression scriptableParameter)
        {
            builder.Append(scriptableParameter.GetExpressionScript());
            return;
        }

        if (parameter is Concept conceptScriptable)
        {
            builder.Append(conceptScriptable.ScriptableName);
            return;
        }

        if (parameter is IScriptableLimit scriptableLimit)
        {
            builder.Append(scriptableLimit.GetScriptCommand());
            return;
        }

        if (parameter is Enum enumValue)
        {
            AppendEnumScriptValue(enumValue, builder);
            return;
        }

        if (parameter is string stringValue)
        {
            // The text is placed between double quotes exactly as given.
            // ScriptStringWithoutQuotationsMarks avoids the quotes because it is not a string and
            // falls through to the final branch.
            builder.Append("\"");
            builder.Append(stringValue);
            builder.Append("\"");
            return;
        }

        if (parameter is bool boolValue)
        {
            // bool.ToString gives "True" or "False", and lowering them gives the script literals
            // "true" and "false".
            builder.Append(boolValue.ToString().ToLower());
            return;
        }

        if (parameter is PointInput point)
        {
            // Goes through StringBuilder.Append(object), so the point's own ToString decides the
            // text.
            builder.Append(point);
        }
        else if (parameter is Vector3D normal)
        {
            // Invariant culture keeps a dot as the decimal separator; a vector (0, 0, 1) becomes
            // "Vector3d(0, 0, 1)".
            builder.Append("Vector3d(" + normal.X.ToString(CultureInfo.InvariantCulture) + ", " +
                           normal.Y.ToString(CultureInfo.InvariantCulture) + ", " +
                           normal.Z.ToString(CultureInfo.InvariantCulture) + ")");
        }
        else if (parameter is Global3DModel_UVCurveInput uVCurveInput)
        {
            builder.Append(uVCurveInput.GetScriptCommand());
        }
        else if (parameter is IList list)
        {
            builder.Append("[");

            // Writes every item except the last, each followed by ", ", then writes the last
            // alone. So [a, b, c] gives "[a, b, c]" and an empty list gives "[]". UV curve items
            // also get a line break after their separator.
            for (var i = 0; i < list.Count - 1; i++)
            {
                var item = list[i];
                AppendScriptFromObject(builder, item);
                builder.Append(", ");

                // Make script more readable
                if (item is Global3DModel_UVCurveInput)
                {
                    builder.Append("\r\n");
                }
            }

            if (list.Count > 0)
            {
                AppendScriptFromObject(builder, list[list.Count - 1]);
            }

            builder.Append("]");
        }
        else if (parameter is double doubleValue)
        {
            // Invariant culture writes 0.5 as "0.5" whatever the machine's culture.
            builder.Append(doubleValue.ToString(CultureInfo.InvariantCulture));
        }
        else if (parameter is float floatValue)
        {
            builder.Append(floatValue.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            // Any other type, including ints and ScriptStringWithoutQuotationsMarks, is written by
            // its ToString without quotes.
            builder.Append(parameter);
        }
    }

    /// <summary>
    /// Uses the enum's short type name without its namespace: EnumCoordinate.X gives
    /// "EnumCoordinate.X", the same format AppendEnumScriptValue writes.
    /// </summary>
    public static string GetEnumScriptValue(Enum e)
    {
        return e.GetType().Name + "." + e;
    }

    private static void AppendEnumScriptValue(Enum e, StringBuilder builder)
    {
        builder.Append(e.GetType().Name);
        builder.Append(".");
        builder.Append(e);
    }
}

/// <summary>
///     Used for writing strings to scripts via the existing methodology for converting objects to script
///     strings without surrounding the strings to use in .NET strings.
///     Use sparsely as it is hacky and will not work for strings with "dirty" data in it.
/// </summary>
public class ScriptStringWithoutQuotationsMarks
{
    private readonly string _string;

    public ScriptStringWithoutQuotationsMarks(string str)
    {
        _string = str;
    }

    /// <summary>
    /// A null string falls back to object.ToString, which yields the type name.
    /// </summary>
    public override string ToString() => _string ?? base.ToString();
}
