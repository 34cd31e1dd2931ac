/*
 * Serves standard OIDs over HTTP, one request at a time. RunIt checks the prefix query parameter.
 * NextCounter reads the prefix's .oid file under the location, adds one and writes it back. The
 * answer is the prefix plus the counter padded to eight digits; a bad prefix gets 400 and an
 * exhausted prefix gets 409. The loop finishes each request before it accepts the next, so two
 * requests in this process never interleave their read and write of a counter file.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace NorbemexLbOidLib
{
    /// <summary>
    /// Hands out INTERLIS standard OIDs over HTTP: GET &lt;url&gt;?prefix=XXXXXXXX answers the prefix followed by
    /// its next 8-digit counter value. Each prefix keeps its counter in its own database file under the location.
    /// </summary>
    public class LbStandardOidListener
    {
        /// <summary>
        /// A counter of 42 becomes 00000042, so the prefix AB12CD34 answers AB12CD3400000042.
        /// </summary>
        private const int PostfixLength = 8;
        /// <summary>
        /// After 99999999, NextCounter returns 100000000 without writing, so the file stays at the
        /// maximum and each later request for that prefix gets 409.
        /// </summary>
        private const int MaxCounter = 99999999;
        private static readonly Regex PrefixPattern = new Regex("^[A-Za-z0-9]{8}$");

        private readonly string mServiceUrl;
        private readonly string mLocation;

        public LbStandardOidListener(string serviceUrl, string databaseLocation)
        {
            if (!Directory.Exists(databaseLocation))
            {
                throw new DirectoryNotFoundException("The database location '" + databaseLocation + "' is not an existing folder.");
            }

            mServiceUrl = serviceUrl.EndsWith("/") ? serviceUrl : serviceUrl + "/";
            mLocation = databaseLocation;
        }

        public void RunIt()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(mServiceUrl);
            listener.Start();
            Console.WriteLine("Listening on " + mServiceUrl + ", database files in " + mLocation);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string prefix = context.Request.QueryString["prefix"];
                int status = 200;
                string answer;

                if (prefix == null || !PrefixPattern.IsMatch(prefix))
                {
                    status = 400;
                    answer = "The parameter prefix must be 8 letters or digits.";
                }
                else
                {
                    int counter = NextCounter(prefix);
                    if (counter > MaxCounter)
                    {
                        status = 409;
                        answer = "All OIDs of the prefix " + prefix + " are handed out.";
                    }
                    else
                    {
                        answer = prefix + counter.ToString().PadLeft(PostfixLength, '0');
                    }
                }

                byte[] body = Encoding.ASCII.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        // The database file of a prefix holds the last counter value handed out; it is written before the answer.
        private int NextCounter(string prefix)
        {
            string file = Path.Combine(mLocation, prefix + ".oid");
            // A missing file starts the counter at 1; file content that isn't an integer makes
            // int.Parse throw, and the exception leaves RunIt.
            int counter = File.Exists(file) ? int.Parse(File.ReadAllText(file).Trim()) + 1 : 1;
            if (counter <= MaxCounter)
            {
                // FileMode.Create truncates the old value, and WriteThrough sends the new one past
                // the write cache before the answer goes out.
                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.WriteThrough))
                {
                    byte[] data = Encoding.ASCII.GetBytes(counter.ToString());
                    stream.Write(data, 0, data.Length);
                }
            }
            return counter;
        }
    }
}
