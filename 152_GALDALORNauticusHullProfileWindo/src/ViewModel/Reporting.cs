/*
 * Builds one flow document from the list rows, pairing each row with the profile at the same index
 * and rendering its outline through the shared plot control into a bitmap, then offers it to the
 * print dialog. The plot control keeps whatever the last printed profile set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    /// <summary>
    /// Prints the profile list: for each row its texts, its section results and a picture of its
    /// outline drawn by the plot control. The progress bar follows the rows; cancelling the
    /// progress dialog stops before printing.
    /// </summary>
    internal static class Reporting
    {
        internal static void MakeReport(ObservableCollection<New3DBeamProfManInputViewModel.ProfileListItem> profileList,
            List<StiffenerProfile> profiles, ProgressBar progressBar, ProfileGeometryPlotControl plotView, UserControls.ProgressDialog dialog)
        {
            // A column width of double.MaxValue keeps the document to a single page-wide column
            // when paginated.
            var document = new FlowDocument { FontSize = 11, ColumnWidth = double.MaxValue };
            progressBar.Minimum = 0;
            // With an empty list the maximum is 1, not 0, so the bar stays at 0 of 1.
            progressBar.Maximum = Math.Max(profileList.Count, 1);
            // Only the shorter list is walked: 5 rows and 3 profiles print 3 entries.
            for (var i = 0; i < profileList.Count && i < profiles.Count; i++)
            {
                // Returning here also skips the print dialog, so nothing is printed.
                if (dialog.IsCancelPressed) return;
                var item = profileList[i];
                var profile = profiles[i];
                document.Blocks.Add(new Paragraph(new Bold(new Run(item.Id + ": " + item.Name))));
                document.Blocks.Add(new Paragraph(new Run("Dimensions: " + item.Dim + "\nParameters: " + item.Parameters + "\nCorrosions: " + item.Corrosions)));
                // A null profile still prints its texts, without results or picture.
                if (profile != null)
                {
                    document.Blocks.Add(new Paragraph(new Run(New3DBeamProfManInputViewModel.TruncProfileResults(profile))));
                    // Clearing these stops outlines from the previous row showing in this picture.
                    plotView.UnCorrodedProfile = null;
                    plotView.TaperedMidProfile = null;
                    plotView.TaperedEndProfile = profile.TaperedEndProfile;
                    plotView.CurrentProfile = profile;
                    // At 96 dpi, 300 pixels equal 300 units, matching the Image size below.
                    var bitmap = new RenderTargetBitmap(300, 300, 96, 96, PixelFormats.Pbgra32);
                    bitmap.Render(plotView.DrawingArea);
                    document.Blocks.Add(new BlockUIContainer(new Image { Source = bitmap, Width = 300, Height = 300 }));
                }
                progressBar.Value = i + 1;
            }
            var printDialog = new PrintDialog();
            // ShowDialog returns a nullable bool, so only an explicit OK prints.
            if (printDialog.ShowDialog() == true)
            {
                printDialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, "Profile list");
            }
        }
    }
}
