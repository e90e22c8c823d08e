/*
 * Builds GoXam diagram node data for a rule interface class, with one DiaAttribute item per
 * property. The metadata overload resolves the class's metadata type and makes a template node
 * keyed by the type name, with metadata applied to each item. The model overload makes a uniquely
 * keyed node at a given position, adds it to the model and fills the items without metadata. Both
 * overloads set a null or empty namespace to "Scripting" on the rule class itself, and both fill
 * items through FillNodeWithProperties.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Compiler;
using GALDALOR.ShipRules.Common.Model.MetaData;
using Northwoods.GoXam.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Utilities
{
	public class RuleClassNodeHelper
	{
		public static DiaNodeData GenerateRuleClassNode( RuleInterfaceClass ruleClass )
		{
			var metaDataType = MetaDataProvider.GetMetaDataType( ruleClass.MetaDataReference );
			return GenerateRuleClassNode( ruleClass, metaDataType );
		}

		private static DiaNodeData GenerateRuleClassNode( RuleInterfaceClass ruleClass, Type metaDataType )
		{
			// This changes the caller's rule class, not just the node.
			if( ruleClass.Namespace == null || ruleClass.Namespace.Length <= 0 )
			{
				ruleClass.Namespace = "Scripting";
			}
			// The type name serves as both key and text here, unlike the model overload, which
			// adds a GUID.
			var key = ruleClass.TypeName;
			var ruleClassNode = new DiaNodeData()
			{
				Key = key,
				Text = key,
				Category = "RuleClass",
				Figure = Northwoods.GoXam.NodeFigure.Decision,
				RuleClass = ruleClass
			};

			FillNodeWithProperties( ruleClass, ruleClassNode, metaDataType, true);
			ruleClassNode.Templates = MetaDataProvider.MetaDataTypesDictionary;

			return ruleClassNode;
		}

		public static DiaNodeData GenerateRuleClassNode( IDiagramModel model, Point position, RuleInterfaceClass ruleClass )
		{
			if( ruleClass.Namespace == null || ruleClass.Namespace.Length <= 0 )
			{
				ruleClass.Namespace = "Scripting";
			}
			// A fresh GUID makes the key unique, so the same class can be placed several times.
			string key = "RuleClass_" + ruleClass.TypeName + Guid.NewGuid().ToString();
			DiaNodeData ruleClassNode = new DiaNodeData()
			{
				Key = key,
				Text = ruleClass.TypeName,
				Category = "RuleClass",
				Figure = Northwoods.GoXam.NodeFigure.Ellipse,
				RuleClass = ruleClass,
				Location = position
			};
			// The node is added to the model before its items are filled.
			model.AddNode( ruleClassNode );
			FillNodeWithProperties( ruleClass, ruleClassNode, null, false);
			return ruleClassNode;
		}

		public static string TrimString( string strToken )
		{
			// Null passes through; CR, LF and tab become spaces before trimming, so "a\r\nb"
			// becomes "a  b".
			if( strToken == null )
				return null;

			// make sure we wipe out crap that may have beencopied over in the comment
			return strToken.Replace( '\r', ' ' ).Replace( '\n', ' ' ).Replace( '\t', ' ' ).Trim();
		}

		private static void FillNodeWithProperties(RuleInterfaceClass ruleClass, DiaNodeData ruleClassNode, Type metaDataType, Boolean setRuleClass)
		{
			// Any existing items on the node are replaced.
			ruleClassNode.Items = new BindingList<DiaAttribute>();

			for( int iAttrib = 0; iAttrib < ruleClass.AllProperties.Count; iAttrib++ )
			{
				var property = ruleClass.AllProperties[iAttrib];

				PropertyAttributesHelper.ValidateAttributes( metaDataType, property, true );

				// create a node for each property in the rule class
				string propName = property.VarName;
				string propMinValue = PropertyAttributesHelper.GetPropertyAttributeValue(property, "Min");
				string propMaxValue = PropertyAttributesHelper.GetPropertyAttributeValue(property, "Max");
				string propOptionalValues = PropertyAttributesHelper.GetPropertyAttributeValue(property, "OptionalValue");
				// Keeps only the last dot-separated segment, so "System.Double" gives "Double".
				var parts = property.VarTypeName.Split(".".ToCharArray());
				string propType = parts[parts.Count() - 1];
				string propComments = TrimString( property.Comment );
				string propVal = "";

				// Arrays get Blue and no default value; scalars get LightBlue and their default
				// value as text, or an empty string when the default is null.
				string strColor = "Blue";
				if( !property.IsArray )
				{
					if (property.DefaultValue != null)
						propVal = property.DefaultValue.ToString();
					strColor = "LightBlue";
				}

				// The rule class is passed to the item, and metadata applied, only for template
				// nodes.
				DiaAttribute item = new DiaAttribute( ruleClassNode, setRuleClass ? ruleClass : null, null, iAttrib, propName, propType,
					propMinValue, propMaxValue, propComments, propVal, true, Northwoods.GoXam.NodeFigure.Decision, strColor, propOptionalValues );
				if (setRuleClass)
				{
					item.UpdateMetaData( metaDataType );
				}

				ruleClassNode.Items.Add( item );
			}
		}
	}
}
