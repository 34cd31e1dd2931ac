/*
 * Starts a listener from two command-line arguments, a URL to listen on and a path to database
 * files, and reports any startup failure. Main creates a Program whose Run checks the arguments,
 * stores them in fields, builds the listener and calls RunIt. An exception from either step is
 * printed in short or full form, followed by the usage text and a wait for a key.
 */
using System;

namespace NORBEMEX_LB_OIDSVR
{
    class Program
    {
        private NorbemexLbOidLib.LbStandardOidListener mServer;
        private string mServiceUrl;
        private string mLocation;
        private bool mDebug;

        static void Main(string[] args)
        {
            Program p = new Program();
            p.Run(args);
        }

        private void Copyright()
        {
            System.Console.WriteLine("NORBEMEX Pro Standardoid Server. (copyright 2016-2022 Example Software Ltd. (c) 2023-2025 Sample Systems Ltd.)");
        }
        private void Usage()
        {
            Copyright();
            System.Console.WriteLine("Usage:");
            System.Console.WriteLine("");
            System.Console.WriteLine("  NORBEMEX_Pro_OIDServer <Url to Listen> <Path to Database Files>");
            System.Console.WriteLine("");
            System.Console.WriteLine("Url examples:");
            System.Console.WriteLine("http://localhost:61777/my_own_oids (local use only) or");
            System.Console.WriteLine("http://*:7654/my_oid_service (needs admin rights)");
        }
        private void Run(string[] args)
        {
            // Fewer than two arguments only prints usage and returns, without starting anything.
            if (args.Length < 2)
            {
                Usage();
                return;
            }
            Copyright();
            mServiceUrl =  args[0];
            mLocation =  args[1];
            mDebug = false;
            // Any third argument, whatever its value, turns on full exception output.
            if (args.Length > 2)
            {
                mDebug = true;
            }

            try {

                mServer = new NorbemexLbOidLib.LbStandardOidListener(mServiceUrl, mLocation);
                mServer.RunIt();

            } catch (System.Exception ex)
            {
                System.Console.WriteLine("");
                // Debug mode prints the whole exception with its stack trace, otherwise only its
                // source and message.
                if (mDebug){
                    System.Console.WriteLine(ex.ToString());
                }else
                {
                    System.Console.WriteLine(ex.Source + ": ");
                    System.Console.WriteLine(ex.Message);
                }
                System.Console.WriteLine("");
                Usage();
                System.Console.WriteLine("");
                System.Console.WriteLine("Waiting for a key ...");
                // Blocks until a key is pressed, so the error stays visible before the process
                // ends.
                System.Console.ReadKey();
            }
        }

    }
}
