/*
 * Tests an OID-serving HTTP listener end to end over loopback. Each test starts a listener on a
 * free port in a background thread with a new temporary folder, then sends GET requests and checks
 * the status and body. Each OID is the prefix plus an eight-digit counter kept per prefix, and a
 * second listener on the same folder continues the count. The second test covers rejected prefixes
 * and the constructor's folder check.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorbemexLbOidLib;
using Xunit;

namespace NorbemexPro.Tests.OidServer
{
    public class LbStandardOidListenerTests
    {
        [Fact]
        public void ServesConsecutiveOidsPerPrefixAndKeepsTheCounterAcrossRestarts()
        {
            var folder = NewFolder();

            var url = Start(folder);
            // The counter starts at 1, so the first ID for this prefix ends in 00000001.
            Assert.Equal((HttpStatusCode.OK, "ch10000a00000001"), Get(url + "?prefix=ch10000a"));
            Assert.Equal((HttpStatusCode.OK, "ch10000a00000002"), Get(url + "?prefix=ch10000a"));
            Assert.Equal((HttpStatusCode.OK, "ch20000b00000001"), Get(url + "?prefix=ch20000b"));

            var restarted = Start(folder);
            Assert.Equal((HttpStatusCode.OK, "ch10000a00000003"), Get(restarted + "?prefix=ch10000a"));
        }

        [Fact]
        public void RefusesAMissingOrMalformedPrefixAndAMissingFolder()
        {
            var url = Start(NewFolder());

            Assert.Equal(HttpStatusCode.BadRequest, Get(url).Item1);
            // Seven characters, one short of the eight in accepted prefixes.
            Assert.Equal(HttpStatusCode.BadRequest, Get(url + "?prefix=ch10000").Item1);
            Assert.Equal(HttpStatusCode.BadRequest, Get(url + "?prefix=ch10-00a").Item1);
            Assert.Throws<DirectoryNotFoundException>(() =>
                new LbStandardOidListener("http://localhost:61777/x", Path.Combine(NewFolder(), "missing")));
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Start(string folder)
        {
            // Port 0 makes the OS pick a free port, which is read and released for the listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var url = $"http://localhost:{port}/my_own_oids";
            var listener = new LbStandardOidListener(url, folder);
            new Thread(listener.RunIt) { IsBackground = true }.Start();
            // Gives RunIt time to begin listening before the first request.
            Thread.Sleep(300);
            return url + "/";
        }

        private static (HttpStatusCode, string) Get(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            // No proxy, so requests go straight to the local listener.
            request.Proxy = null;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return (response.StatusCode, reader.ReadToEnd());
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                return (response.StatusCode, null);
            }
        }
    }
}
