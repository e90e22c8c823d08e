/*
 * Tests explorer helpers that keep static state or touch the shell. ConcurrentSaveHelper counts
 * active saves and database writes to decide whether the toolbar may be enabled, and records per
 * calculation whether a save completed. Util recognises drawing files by extension and supplies an
 * attachment icon. The attachment icon test hands FixIcon a RealProxy-backed ILightCalculation
 * that answers only the members it needs.
 */
using System;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using Xunit;

namespace GALDALOR.NMCP.Explorer.Tests
{
    public class ExplorerServicesTests
    {
        [Fact]
        public void Toolbar_StaysDisabledUntilSavesAndDatabaseWritesAreBothDone()
        {
            // The counters are static and shared between tests, so they are zeroed first.
            ConcurrentSaveHelper.ResetActiveSaveCount();
            // Increment returns true only for the first save from zero. The database write also
            // counts, so two saves and one write give 3.
            Assert.True(ConcurrentSaveHelper.IncrementActiveSaveCount());
            Assert.False(ConcurrentSaveHelper.IncrementActiveSaveCount());
            ConcurrentSaveHelper.IncrementDatabaseWriteCount();
            Assert.Equal(3, ConcurrentSaveHelper.GetActiveSaveCount());

            // Decrement returns true only when the last save ends. The toolbar stays disabled
            // until the pending database write is also done.
            Assert.False(ConcurrentSaveHelper.DecrementActiveSaveCount());
            Assert.True(ConcurrentSaveHelper.DecrementActiveSaveCount());
            Assert.False(ConcurrentSaveHelper.ShouldEnableToolbar());
            ConcurrentSaveHelper.DecrementDatabaseWriteCount();
            Assert.True(ConcurrentSaveHelper.ShouldEnableToolbar());
        }

        [Fact]
        public void SaveTracking_IsKeptPerCalculationUntilRemoved()
        {
            var oid = Guid.NewGuid();
            // Tracking is per OID: an unknown calculation reports false, and RemoveSaveTracking
            // brings a recorded one back to false.
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(oid));
            ConcurrentSaveHelper.RecordSaveCompleted(oid);
            Assert.True(ConcurrentSaveHelper.WasSaveCompleted(oid));
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(Guid.NewGuid()));
            ConcurrentSaveHelper.RemoveSaveTracking(oid);
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(oid));
        }

        [Fact]
        public void Drawings_AreRecognisedByImageExtensionIgnoringCase()
        {
            Assert.True(Util.IsSupportedDrawingFile("deck.PNG"));
            Assert.True(Util.IsSupportedDrawingFile("scan.tif"));
            Assert.False(Util.IsSupportedDrawingFile("report.pdf"));
        }

        /// <summary>
        /// A proxy over ILightCalculation that presents itself as an attachment named notes.pdf.
        /// Every member not listed returns null.
        /// </summary>
        private class Attachment : RealProxy
        {
            public Icon Icon;
            public Attachment() : base(typeof(ILightCalculation)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "get_IsCalculation": result = false; break;
                    case "get_IsAttachment": result = true; break;
                    case "get_FileName": result = "notes.pdf"; break;
                    // The icon that FixIcon sets is kept here for the assertion.
                    case "set_Icon": Icon = (Icon)call.Args[0]; break;
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void Attachment_GetsTheStandardAttachmentIconWhenTheShellGivesNone()
        {
            // No shell icon here (a zero handle or no shell library), so the standard one is taken.
            var attachment = new Attachment();
            // The transparent proxy is what FixIcon sees; its calls arrive in Invoke.
            Util.FixIcon((ILightCalculation)attachment.GetTransparentProxy());
            Assert.NotNull(attachment.Icon);
        }
    }
}
