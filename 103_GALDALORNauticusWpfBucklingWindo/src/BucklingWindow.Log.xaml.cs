/*
 * Gives the BucklingWindow partial class one static log4net logger, named after the declaring type
 * found by reflection and shared by every instance.
 */
using log4net;
using Microsoft.Office.Interop.Excel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using GALDALOR.Brix.Units;
using Microsoft.CSharp.RuntimeBinder;
namespace GALDALOR.Nauticus.WpfBucklingWindows;

/// <summary>
/// Interaction logic for BucklingWindow.xaml
/// </summary>
public partial class BucklingWindow : System.Windows.Window
{

    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
}
