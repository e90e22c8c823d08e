/*
 * Tests for MessageLog and Message: the XML round trip, choosing the latest message by time, error
 * checks, parsing the message type from a string, and joining exception chains.
 */
using System;
using System.IO;
using GALDALOR.Common;
using Xunit;

namespace GALDALOR.Common.Tests
{
    public class MessageLogTests
    {
        [Fact]
        public void WriteXml_ReadXml_RoundTripsMessages()
        {
            var log = new MessageLog();
            log.AddWarning("low", "warn text");
            log.AddError("bad", "error text", new InvalidOperationException("x"));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                log.WriteXML(file);
                // ReadXML is static and builds a new log from the file.
                var read = MessageLog.ReadXML(file);

                Assert.Equal(2, read.Count);
                Assert.Equal(MessageType.Warning, read[0].Type);
                Assert.Equal("error text", read[1].Description);
                // Message times survive the round trip unchanged.
                Assert.Equal(log[1].Time, read[1].Time);
                // The related exception is not written, so it reads back as null.
                Assert.Null(read[1].RelatedException);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GetLatestMessage_PicksByTime_AndIsNoErrorsIgnoresWarnings()
        {
            var log = new MessageLog();
            // An empty log gives null for the latest message, an empty string for its text, and
            // counts as having no errors.
            Assert.Null(log.GetLatestMessage());
            Assert.Equal("", log.GetLatestMessageText());
            Assert.True(log.IsNoErrors());

            log.Add(new Message("newer") { Type = MessageType.Warning, Time = new DateTime(2020, 1, 2) });
            // Added last but with the earlier time, so the latest message is chosen by Time, not
            // by the order of adding.
            log.Add(new Message("older") { Type = MessageType.Information, Time = new DateTime(2020, 1, 1) });

            // Warnings and information messages do not count as errors.
            Assert.Equal("newer", log.GetLatestMessageText());
            Assert.True(log.IsNoErrors());
            log.AddError("e");
            Assert.False(log.IsNoErrors());
        }

        [Fact]
        public void Message_ParsesTypeStrings_RejectsUnknown()
        {
            Assert.Equal(MessageType.Error, new Message("t", "d", "Errror").Type);
            Assert.Equal(MessageType.Information, new Message("t", "d", "Information").Type);
            // Type strings are matched case-sensitively, so lowercase "error" throws.
            Assert.Throws<ArgumentException>(() => new Message("t", "d", "error"));
        }

        [Fact]
        public void GetAllMessages_JoinsInnerExceptionsOutermostFirst()
        {
            var e = new Exception("A", new Exception("B", new Exception("C")));

            // Messages are joined with "\n" from the outermost exception inward, while a Message
            // built from an exception takes only the outer message as its Text.
            Assert.Equal("A\nB\nC", Message.GetAllMessages(e));
            Assert.Equal("A", new Message(new Exception("A")).Text);
        }
    }
}
