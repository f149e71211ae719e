/*
 * Salmon requests are serialized to ASCII, fed back through ClientRequestInfo.AddBytes, and
 * checked for title, headers and content; responses are built and their wire text checked. The
 * Parse helper carries each whole message through the parser, while one test feeds chunks by hand
 * to show when completion is reported. Header names are also shown to match regardless of case,
 * both on responses and on parsed requests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ValreNex.Models.SalmonMessage;
using ValreNex.Models.SalmonMessage.RequestTypes;
using Xunit;

namespace OptionsNavigator.Tests.SalmonMessage
{
    /// <summary>The Salmon message codec, request out, parsed back, response built.</summary>
    public class SalmonCodecTests
    {
        /// <summary>
        /// Feeds each chunk in order and keeps only the last AddBytes result, so the assert demands
        /// that the final chunk finishes the message.
        /// </summary>
        private static ClientRequestInfo Parse(params byte[][] chunks)
        {
            var request = new ClientRequestInfo();
            bool complete = false;
            foreach (byte[] chunk in chunks)
            {
                // AddBytes takes the array by ref, and a foreach variable cannot be passed by ref,
                // so a local copy is passed.
                byte[] data = chunk;
                complete = request.AddBytes(ref data, null, new List<string>());
            }
            Assert.True(complete);
            return request;
        }

        [Fact]
        public void RealtimeRequestParsesBackAndErrorResponseCarriesItsId()
        {
            var realtime = new RealtimeRequest("guid-1", 3, 42, "10.0.0.1", false);
            realtime.AddSymbol("AAPL");
            realtime.AddSymbol("MSFT");

            ClientRequestInfo request = Parse(Encoding.ASCII.GetBytes(realtime.Serialize()));

            Assert.Equal("REALTIME", request.Title);
            Assert.Equal("guid-1", request.GetHeader("clientguid"));
            Assert.Equal("42", request["RequestId"]);
            // Each added symbol comes back as "symbol;0" followed by Environment.NewLine, in the
            // order added.
            Assert.Equal("AAPL;0" + Environment.NewLine + "MSFT;0" + Environment.NewLine, Encoding.ASCII.GetString(request.GetContent()));

            var error = new ErrorResponse(ErrorResponse.Types.BAD, "no symbol", 7, request);
            error.AddContent("x");
            // The response opens with its type name, echoes the request's id, and counts one
            // content byte for "x", which follows the blank line.
            string bytes = Encoding.ASCII.GetString(error.GetBytes());
            Assert.StartsWith("BAD\r\n", bytes);
            Assert.Contains("REQUESTID: 42\r\n", bytes);
            Assert.Contains("CONTENT-LENGTH: 1\r\n", bytes);
            Assert.EndsWith("\r\n\r\nx", bytes);
        }

        [Fact]
        public void ContentSplitAcrossChunksCompletesOnlyAtItsLength()
        {
            var history = new HistoryRequest("g", 1, 2, new DateTime(2024, 1, 2), new DateTime(2024, 1, 5), HistDataTypes.EOD, "D");
            history.AddSymbol("IBM");
            byte[] all = Encoding.ASCII.GetBytes(history.Serialize());
            var request = new ClientRequestInfo();
            // Holding back the last three bytes leaves the content short of its declared length,
            // so AddBytes must return false until the tail arrives.
            byte[] head = new byte[all.Length - 3];
            Array.Copy(all, head, head.Length);
            Assert.False(request.AddBytes(ref head, null, new List<string>()));
            byte[] tail = new byte[] { all[all.Length - 3], all[all.Length - 2], all[all.Length - 1] };
            Assert.True(request.AddBytes(ref tail, null, new List<string>()));
            Assert.Equal("REX", request.Title);
            // The dates come out as yyyyMMdd, so 2 Jan 2024 to 5 Jan 2024 gives
            // "20240102-20240105".
            Assert.StartsWith("@20240102-20240105;D;I;", Encoding.ASCII.GetString(request.GetContent()));
        }

        [Fact]
        public void HeaderNamesMatchWhateverTheirCase()
        {
            var response = new SuccessResponse();
            response["Request-Id"] = "5";
            Assert.True(response.ContainsHeader("request-id"));
            response.RemoveHeader("REQUEST-ID");
            Assert.False(response.ContainsHeader("Request-Id"));

            // A header block ending in a blank line with no content is already complete.
            ClientRequestInfo request = Parse(Encoding.ASCII.GetBytes("PING\r\nPersist-Connection: true\r\n\r\n"));
            Assert.True(request.IsPersistant);
            Assert.True(request.ContainsHeader("persist-connection"));
        }

        [Fact]
        public void HistoryRequestTakesOneSymbolOnly()
        {
            var history = new HistoryRequest("g", 1, 2, DateTime.Today, DateTime.Today, HistDataTypes.MINUTE, "1");
            history.AddSymbolRange(new List<string> { "IBM", "MSFT" });
            // Two symbols are accepted when added; the ArgumentException comes only when Serialize
            // runs.
            Assert.Throws<ArgumentException>(() => history.Serialize());
        }
    }
}
