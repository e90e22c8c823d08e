/*
 * Abstract NUnit regression base that dumps the rules of selected workspace items to a text file
 * and compares it with a stored baseline. GenericControlTest_internal_pre must run first: it
 * prepares the culture and fixture, opens the dump file under Actual, collects the items whose
 * category starts with GenericControlType, and picks the matching plugin category.
 * GenericControlTest_internal_test then makes each collected item current in turn and lets every
 * matching calculations plugin write that item's browser tree into the shared dump writer.
 * GenericControlTest_internal_setvalue and GenericControlTest_internal_Rules_setDataset change the
 * current item's data between those steps. GenericControlTest_internal_post ends the run: it
 * closes the dump, compares it with the file under Baselines and closes the workspace.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using NUnit.Framework;
using RT_Calculations;
using RulebaseRegressionTests;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace RulebaseGenericControlTests
{
  /// <summary>
  /// Derived fixtures set GenericControlType and ResultFileName, then call
  /// GenericControlTest_internal or the separate pre, test and post steps in that order.
  /// </summary>
  [TestFixture]
  public abstract class RulebaseGenericControlTest : RulebaseRegressionTest
  {
    /// <summary>
    /// Opened by GenericControlTest_internal_pre and written by GenericControlTest_internal_test.
    /// GenericControlTest_internal_post closes it and sets it to null, so a dump after post fails
    /// inside its try block and returns false.
    /// </summary>
    private StreamWriter _dumpFile;
    private string _dumpFileName;
    private string _baselineFileName;
    /// <summary>
    /// Refilled on every pre call, so repeated runs on one instance do not pile up items.
    /// </summary>
    private List<GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem> _workSpaceItems = new List<GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem>();

    /// <summary>
    /// Static, so it is shared by every derived fixture in the process. Only the first pre call
    /// runs TestFixtureSetup; later calls just reset the culture.
    /// </summary>
    public static bool gFirstCall = true;

    private PluginService _pluginService;
    private IWorkspaceService _workspaceService;

    protected RulebaseGenericControlTest()
    {
    }

    /// <summary>
    /// Prefix compared with StartsWith against workspace item categories and plugin categories. A
    /// null value makes StartsWith throw, which pre catches and reports as false.
    /// </summary>
    public string GenericControlType { get; set; }
    /// <summary>
    /// Base name of both files, with ".txt" appended. For example, "Case1" gives
    /// WorkspaceFullPath\Actual\Case1.txt and WorkspaceFullPath\Baselines\Case1.txt.
    /// </summary>
    public string ResultFileName { get; set; }

    /// <summary>
    /// The dump and compare steps run only when setup succeeded. A failed setup is logged, the
    /// baseline is not compared, and the test fails.
    /// </summary>
    public void GenericControlTest_internal(string viewName = null)
    {
      if (GenericControlTest_internal_pre())
      {
        // The boolean from the dump step is not examined here. Post still appends "finished" and
        // compares whatever was written.
        GenericControlTest_internal_test(viewName);
        GenericControlTest_internal_post();
      }
      else
      {
        Assert.Fail("Setup of the generic control test failed.");
      }
    }

    public bool GenericControlTest_internal_pre()
    {
      if (gFirstCall)
      {
        TestFixtureSetup();
      }
      else
      {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
        CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
      }
      gFirstCall = false;

      try
      {
        TestSetup();
        // Paths are joined with backslashes, so the layout assumes Windows-style separators.
        _dumpFileName = WorkspaceFullPath + @"\Actual\" + ResultFileName +".txt";
        _baselineFileName = WorkspaceFullPath + @"\Baselines\" + ResultFileName +".txt";

        // Both folders are created when missing, so the writer below can open its file and a first
        // run has a Baselines folder to fill.
        if (!Directory.Exists(WorkspaceFullPath + "\\Actual"))
        {
          Directory.CreateDirectory(WorkspaceFullPath + "\\Actual");
        }
        if (!Directory.Exists(WorkspaceFullPath + "\\Baselines"))
        {
          Directory.CreateDirectory(WorkspaceFullPath + "\\Baselines");
        }

        // append is false, so any dump from an earlier run with the same ResultFileName is
        // overwritten.
        _dumpFile = new StreamWriter(_dumpFileName, false);

        _pluginService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>() as PluginService;
        _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        // The current item is cleared here and is set again only by the dump loop. Until then,
        // setvalue and setDataset find no part to work on.
        _workspaceService.CurrentWorkspace.CurrentItem = null;
        _workSpaceItems.Clear();
        foreach (GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem workspaceItem in _workspaceService.CurrentWorkspace.Items)
        {
          if (workspaceItem.Category.StartsWith(GenericControlType))
          {
            _workSpaceItems.Add(workspaceItem);
          }
        }

        // Reset before the search. If several categories match, the last one wins. If none match,
        // CurrentCategory stays null: the dump loop then throws and returns false, while setvalue
        // and setDataset skip all work and return true.
        _pluginService.CurrentCategory = null;
        foreach (PluginCategory category in _pluginService.Categories)
        {
          if (category.Category.StartsWith(GenericControlType))
          {
            _pluginService.CurrentCategory = category;
          }
        }

        return true;
      }
      catch (Exception e)
      {
        // Every setup exception is printed and turned into false instead of being thrown.
        Console.WriteLine(e);
        return false;
      }
    }

    public bool GenericControlTest_internal_test(string viewName = null)
    {
      try
      {
        foreach (GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem item in _workSpaceItems)
        {
          // Each item is made current so that the casts below read the item being dumped. After
          // the loop, the last collected item stays current.
          _workspaceService.CurrentWorkspace.CurrentItem = item;

          // The header with the item's name and file appears only for a full dump. When a viewName
          // is given, the plugin output follows on without item separators.
          if (_workspaceService.CurrentWorkspace.CurrentItem != null && viewName == null)
          {
            _dumpFile.WriteLine("*********************************************************************************************");
            _dumpFile.WriteLine("******* Name    : " + item.Name);
            _dumpFile.WriteLine("******* FileName: " + item.FileName);
            _dumpFile.WriteLine("*********************************************************************************************");
            _dumpFile.WriteLine("");
          }

          foreach (GALDALOR.Commons.Plugin.Interfaces.IWinMDIGuiProvider guiProvider in _pluginService.CurrentCategory.GetGuiProviders())
          {
            var ribbonControl = guiProvider.RibbonControl;

            // Providers are matched by their concrete plugin type, and any other provider is
            // skipped. The current item is cast to the matching part; if it is of another part
            // type, the cast yields null and the call throws, so the method returns false.
            if (guiProvider is RulesCalculationsPlugin)
            {
              var rulesPlugin = guiProvider as RulesCalculationsPlugin;
              // Dump the rules
              var rulesPart = _workspaceService.CurrentWorkspace.CurrentItem as RulesPart;
              BrowserNode br = new BrowserNode();
              // The part fills a fresh BrowserNode tree, and the plugin writes that tree, filtered
              // by viewName, into the shared dump writer.
              rulesPart.GetBrowserView(br);
              rulesPlugin.RulesCommands.DumpRules(br, _dumpFile, viewName);
            }
            else if (guiProvider is RudderCalculationsPlugin)
            {
              var rudderPlugin = guiProvider as RudderCalculationsPlugin;
              // Dump the rules
              var rudderPart = _workspaceService.CurrentWorkspace.CurrentItem as RudderPart;
              BrowserNode br = new BrowserNode();
              rudderPart.GetBrowserView(br);
              rudderPlugin.RudderCommands.DumpRules(br, _dumpFile, viewName);
            }
            else if (guiProvider is PULSCalculationsPlugin)
            {
              var pulsPlugin = guiProvider as PULSCalculationsPlugin;
              // Dump the rules
              var pulsPart = _workspaceService.CurrentWorkspace.CurrentItem as PULSPart;
              BrowserNode br = new BrowserNode();
              pulsPart.GetBrowserView(br);
              pulsPlugin.PULSCommands.DumpRules(br, _dumpFile, viewName);
            }
          }
        }

        return true;
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        return false;
      }
    }

    /// <summary>
    /// Only the Rules plugin is handled; other providers are passed over. The change applies to the
    /// workspace's current item, so this is meant for use after the dump loop has set one.
    /// </summary>
    public bool GenericControlTest_internal_Rules_setDataset(int index)
    {
      try
      {
        if (_pluginService.CurrentCategory != null)
        {
          foreach (GALDALOR.Commons.Plugin.Interfaces.IWinMDIGuiProvider guiProvider in _pluginService.CurrentCategory.GetGuiProviders())
          {
            var ribbonControl = guiProvider.RibbonControl;

            if (guiProvider is RulesCalculationsPlugin)
            {
              // Get the RulesPart from the workspace
              var rulesPart = _workspaceService.CurrentWorkspace.CurrentItem as RulesPart;
              if (rulesPart is null)
              {
                Console.WriteLine("RulesPart not found");
                throw new Exception();
              }

              // Valid indices are 0 to Count-1. With three entries, 0, 1 and 2 pass, while 3 or -1
              // are printed and rejected.
              if (index < 0 || index > rulesPart.RulesDataChild.RuleSetEntryList.Count - 1)
              {
                Console.WriteLine("No index " + index + " found in RuleSetEntryList");
                throw new Exception();
              }

              // Set the wanted rule set
              rulesPart.DataSetString2Workspace(rulesPart.RulesDataChild, index, false);
            }

          }
        }

        return true;
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        return false;
      }
    }

    /// <summary>
    /// Looks up a public instance property by name on the data type of the matching plugin and
    /// writes it on the current part's data child. Every failure is printed and turned into false.
    /// </summary>
    public bool GenericControlTest_internal_setvalue(string propertyName, object val)
    {
      try
      {
        if (_pluginService.CurrentCategory != null)
        {
          foreach (GALDALOR.Commons.Plugin.Interfaces.IWinMDIGuiProvider guiProvider in _pluginService.CurrentCategory.GetGuiProviders())
          {
            var ribbonControl = guiProvider.RibbonControl;

            if (guiProvider is RulesCalculationsPlugin)
            {
              // Get the RulesPart from the workspace
              var rulesPart = _workspaceService.CurrentWorkspace.CurrentItem as RulesPart;

              // Set the value for the rule
              Type rulesDataType = typeof(RulesData);

              // Find the property (use BindingFlags to restrict the search further)
              PropertyInfo pi = rulesDataType.GetProperty(propertyName,
                 BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
              // An unknown name is printed, then thrown so the catch below reports false.
              if (pi == null)
              {
                Console.WriteLine("Property " + propertyName + " not found");
                throw new Exception();
              }

              // Check that its OK to change it.
              if (pi.CanWrite)
              {
                Type propertyType = pi.PropertyType;
                // Converting with the invariant culture lets a string such as "0.5" become the
                // double 0.5 whatever the thread culture is.
                val = Convert.ChangeType(val, propertyType, CultureInfo.InvariantCulture);
                pi.SetValue(rulesPart.RulesDataChild, val, null);
              }
              else
              {
                // A read-only property whose type is named LengthParameter is set through its
                // sibling property propertyName + "Expression" instead, as text.
                if (pi.PropertyType.Name == "LengthParameter")
                {
                  pi = rulesDataType.GetProperty(propertyName + "Expression",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                  if (val is string)
                  {
                    pi.SetValue(rulesPart.RulesDataChild, val, null);
                  }
                  else
                  {
                    // A string is passed as it is, while other values get a metre suffix. For
                    // example, 12.5 becomes "12.5 m".
                    pi.SetValue(rulesPart.RulesDataChild, val.ToString() + " m", null);
                  }
                }
                else
                {
                  Console.WriteLine("Property " + propertyName + " is read-only");
                  throw new Exception();
                }
              }
            }
            else if (guiProvider is RudderCalculationsPlugin)
            {
              // Get the RudderPart from the workspace
              var rudderPart = _workspaceService.CurrentWorkspace.CurrentItem as RudderPart;

              // Set the value for the rule
              Type rudderDataType = typeof(RudderData);

              // Find the property (use BindingFlags to restrict the search further)
              PropertyInfo pi = rudderDataType.GetProperty(propertyName,
                 BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
              if (pi == null)
              {
                Console.WriteLine("Property " + propertyName + " not found");
                throw new Exception();
              }

              // Check that its OK to change it.
              if (pi.CanWrite)
              {
                Type propertyType = pi.PropertyType;
                val = Convert.ChangeType(val, propertyType, CultureInfo.InvariantCulture);
                // Same lookup, conversion and LengthParameter fallback as the Rules branch,
                // applied to the rudder part's data child.
                pi.SetValue(rudderPart.RudderDataChild, val, null);
              }
              else
              {
                if (pi.PropertyType.Name == "LengthParameter")
                {
                  pi = rudderDataType.GetProperty(propertyName + "Expression",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                  if (val is string)
                  {
                    pi.SetValue(rudderPart.RudderDataChild, val, null);
                  }
                  else
                  {
                    pi.SetValue(rudderPart.RudderDataChild, val.ToString() + " m", null);
                  }
                }
                else
                {
                  Console.WriteLine("Property " + propertyName + " is read-only");
                  throw new Exception();
                }
              }
            }
            else if (guiProvider is PULSCalculationsPlugin)
            {
              // Get the PULSPart from the workspace
              var pulsPart = _workspaceService.CurrentWorkspace.CurrentItem as PULSPart;

              // Set the value for the rule
              Type pulsDataType = typeof(PULSData);

              // Find the property (use BindingFlags to restrict the search further)
              PropertyInfo pi = pulsDataType.GetProperty(propertyName,
                 BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
              if (pi == null)
              {
                Console.WriteLine("Property " + propertyName + " not found");
                throw new Exception();
              }

              // Check that its OK to change it.
              if (pi.CanWrite)
              {
                Type propertyType = pi.PropertyType;
                val = Convert.ChangeType(val, propertyType, CultureInfo.InvariantCulture);
                // In the PULS branch, the PULSData property is written on the part's
                // RulesDataChild.
                pi.SetValue(pulsPart.RulesDataChild, val, null);
              }
              else
              {
                if (pi.PropertyType.Name == "LengthParameter")
                {
                  pi = pulsDataType.GetProperty(propertyName + "Expression",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                  if (val is string)
                  {
                    pi.SetValue(pulsPart.RulesDataChild, val, null);
                  }
                  else
                  {
                    pi.SetValue(pulsPart.RulesDataChild, val.ToString() + " m", null);
                  }
                }
                else
                {
                  Console.WriteLine("Property " + propertyName + " is read-only");
                  throw new Exception();
                }
              }
            }
          }
        }

        return true;
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        return false;
      }
    }


    /// <summary>
    /// Returns true only when the dump matches the baseline. A failed assertion or any other
    /// exception is printed and rethrown, so this method never returns false.
    /// </summary>
    public bool GenericControlTest_internal_post()
    {
      bool succeeded = false;

      try
      {
        // The closing "finished" line also becomes part of the comparison, and closing the writer
        // flushes it before the file is read.
        _dumpFile.WriteLine("finished");
        _dumpFile.Close();
        _dumpFile = null;

        Assert.IsTrue(Common.AreSameTxt(_dumpFileName, _baselineFileName), "Actual and baseline (" + VesselId + ") results are not the same.");
        succeeded = true;
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        throw;
      }
      finally
      {
        // Runs on success and on failure alike. The null check skips the close when no workspace
        // is open.
        Workspace?.Close();
      }

      return succeeded;
    }
  }
}
