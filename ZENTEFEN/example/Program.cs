/*
 * Connects to the ZENTEFEN server named on the command line and runs a fixed set of client calls.
 * It prints the pharmacy data, runs three searches and one follow-on search, and lists the
 * suppliers. It then tries a login with a wrong password, calls ArcNumRec and speed, and
 * disconnects. Only a failed connection ends the run early; every later failure is just reported
 * through printerr.
 */
using System;
using ZENTEFEN;

namespace ZentefenEsempio
{
    /// <summary>
    /// Esempio: si collega al server ZENTEFEN indicato (server [porta]) e prova alcune chiamate.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Without a server argument it prints usage and exits with code 2, which keeps it
            // apart from code 1 for a failed connection.
            if (args.Length < 1)
            {
                Console.WriteLine("uso: ZentefenEsempio server [porta]");
                return 2;
            }
            // The port defaults to 8877 when only the server is given, and a non-numeric second
            // argument makes Convert.ToInt32 throw.
            ZentefenClient z = new ZentefenClient(args[0], args.Length > 1 ? Convert.ToInt32(args[1]) : 8877);
            if (!z.CollegaFull())
            {
                z.printerr();
                return 1;
            }
            Console.WriteLine("Farmacia: {0}, regione {1} {2}", z.nome_farmacia, z.codice_regione, z.regione);
            foreach (string ricerca in new string[] { "004763114", "8002310000167", "ASPIRINA" })
            {
                if (z.Cerca(ricerca, 0))
                {
                    Console.Write("{0} -> record {1}: ", ricerca, z.Archive.numero_record);
                    z.printdesc();
                }
                else
                    z.printerr();
            }
            // This is the same search text with 1 instead of 0; only a success is printed here,
            // and a failure prints nothing.
            if (z.Cerca("ASPIRINA", 1))
            {
                Console.Write("ASPIRINA, il successivo -> record {0}: ", z.Archive.numero_record);
                z.printdesc();
            }
            for (int i = 0; i < z.fornitori.numero_record; i++)
                Console.WriteLine("Fornitore {0} {1}", z.fornitori.codice[i], z.fornitori.nome[i]);
            if (!z.Login("CASSA1", "01", "sbagliata"))
                z.printerr();
            z.ArcNumRec();
            z.speed(z.Archive.totale_record);
            z.Scollega();
            return 0;
        }
    }
}
