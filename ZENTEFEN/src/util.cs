using System;
using System.Linq;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ZENTEFEN
{
    public static class util
    {
        public static string tmp_dir = Path.GetTempPath();
        // Timestamps are seconds elapsed since January 1, 1970 (midnight
        // UTC/GMT), also known as Unix time or POSIX time
        private static readonly DateTime UnixEpoch =
            new DateTime(1970, 1, 1, 0, 0, 0);

        public static int Log(params string[] messaggio)
        {
            FileStream log_file = new FileStream(tmp_dir + "\\error_log.txt", FileMode.Append, FileAccess.Write, FileShare.Write);
            log_file.Close();
            StreamWriter sw = new StreamWriter(tmp_dir+"\\error_log.txt", true, Encoding.ASCII);
            DateTime myDateTime = DateTime.Now;
            
            foreach (string s in messaggio)
            {
                sw.WriteLine("{0}:{1}", myDateTime, s);
            }
            sw.Close();

            return 0;
        }

        public static int LogExceptions(Exception e)
        {
            FileStream log_file = new FileStream(tmp_dir + "\\error_log.txt", FileMode.Append, FileAccess.Write, FileShare.Write);
            log_file.Close();
            StreamWriter sw = new StreamWriter(tmp_dir + "\\error_log.txt", true, Encoding.ASCII);
            DateTime myDateTime = DateTime.Now;

            sw.WriteLine("{0}:{1}", myDateTime, e.Message);
            sw.WriteLine("Trace:\r\n{0}", e.StackTrace);
            sw.Close();

            return 0;
        }

        public static byte[] struct_to_byte(object anything)
        {
            int rawsize = Marshal.SizeOf(anything);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(anything, buffer, false);
            byte[] rawdatas = new byte[rawsize];
            Marshal.Copy(buffer, rawdatas, 0, rawsize);
            Marshal.FreeHGlobal(buffer);

            return rawdatas;

        }
        public static object byte_to_struct(byte[] rawdatas, Type anytype)
        {
            int rawsize = Marshal.SizeOf(anytype);
            if (rawsize > rawdatas.Length)
                return null;
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anytype);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }
        public static void string_to_bytearray(string s, ref byte[] b)
        {
            int n = b.Length;
            
            b = Encoding.ASCII.GetBytes(s.PadRight(n).Substring(0, n));
        }

        public static string bytearray_to_string(byte[] b)
        {
            return Encoding.ASCII.GetString(b, 0, b.Length);
        }

        public static double bytearray_to_double(byte[] b)
        {
            string tmp;
            Regex cifre = new Regex("[0-9]");
            
            if (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == ",")
            {
                tmp = Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(".", ",");
            }
            else if (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == ".")
            {
                tmp = Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(",", ".");
            }
            else
            {
                tmp = Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            }

            if (tmp.Length > 0)
            {
                if (!cifre.Match(tmp[tmp.Length - 1].ToString()).Success)
                    tmp = tmp.Substring(0, tmp.Length - 1);
            }
            try
            {
                return Convert.ToDouble(tmp);
            }
            catch (Exception e)
            {
                util.LogExceptions(e);
                return 0;
            }
        }

        public static void double_to_bytearray(double d, ref byte[] b)
        {
            int n = b.Length;

            if (d == 0)
            {
                b=Encoding.ASCII.GetBytes(new string(' ', n));
            }
            else b = Encoding.ASCII.GetBytes(d.ToString().PadLeft(n).Substring(0, n));
        }
        public static void string_to_byte(string s, ref byte b)
        {
            if (s.Length == 0)
            {
                b=(byte)' ';
            }
            else
            {
                b = Encoding.ASCII.GetBytes(s.Substring(0, 1))[0];
            }
        }
          
        public static string byte_to_string(byte b)
        {
            return ((char)b).ToString();
        }

        public static string Minsan10(string minsan32)
        {
            // elabora codice minsan32 riportandolo a minsan10
            // effettua la conversione dalla codifica base32 "speciale" alla
            // codifica decimale ASCII

            int k;
            int n = 0;
            string tabella = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";
            for (k = 0; k < 6; k++)
            {
                int i=tabella.IndexOf( minsan32.Substring(k,1));
                if (i == -1) return null;
                n = n * 32 + i;
            }
            return n.ToString().PadLeft(9, '0');
        }

        // Converts the given UNIX timestamp to a C# DateTime instance.
        //
        // Timestamps are seconds elapsed since January 1, 1970 (midnight
        // UTC/GMT), also known as Unix time or POSIX time
        public static DateTime DateTimeFromUnixTimestamp(long seconds)
        {
            return UnixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        // Converts the given C# DateTime object to an unsigned UNIX
        // timestamp (time_t)
        //
        // Note that the value returned by this function may overflow. No
        // check is made to ensure that the returned value is valid.
        public static uint UnixTimestampFromDateTime(DateTime time)
        {
            return (uint)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }
    }

    #region RUN LEN ENCODING
    /// <summary>
    /// This class implements a byte-oriented run length encoder.
    /// </summary>
    public static class RLE
    {
        private static void _RLE_WriteRep(ref byte[] output, ref uint outpos, byte marker,
                                        byte symbol, uint count)
        {
            uint i;
            uint outp = outpos;

            if (count <= 3)
            {
                /* just write out values (+1 for marker in repetition data) */
                if (symbol == marker)
                {
                    /*    we need to write 2 markers to represent 1 */
                    output[outp++] = marker;
                    output[outp++] = (byte)(count - 1);
                }
                else
                {
                    for (i = 0; i < count; i++)
                        output[outp++] = symbol;
                }
            }
            else
            {
                /* write repetition data */
                output[outp++] = marker;

                /* very long repetitions are encoded with a 15-bit count value followed */
                /* by a the repeating symbol                                                        */
                /*    MSB of count is flag indicating 5 or 15 bits of count data    */
                count -= 1; /* since we know that a repeat must have a count > 1      */

                if (count >= 128)
                {
                    /* 15-bit repetition count */
                    output[outp++] = (byte)((count >> 8) | 0x80);
                }
                output[outp++] = (byte)(count & 0xff);
                output[outp++] = symbol;
            }
            outpos = outp;
        }

        /******************************************************************************/
        /**
         *    Writes a single non-repeating symbol into the output stream, taking care to
         *    escape markers
         *    @param output Location to write output
         *    @param outpos Position in output to write data
         marker The marker symbol
         symbol The symbol to write
         */

        private static void _RLE_WriteNonRep(ref byte[] output, ref uint outpos, byte marker, byte symbol)
        {
            uint outp = outpos;
            /* simple byte that's not part of a repetition */
            if (symbol == marker)
            {
                /* we need to write two bytes to represent a marker */
                output[outp++] = marker;
                output[outp++] = 0;
            }
            else
            {
                output[outp++] = symbol;
            }
            outpos = outp;
        }

        /******************************************************************************/

        /**
         *    Encodes input using run length encoding.
         *    @param input Location of input for encoding.
         *    @param output Location of output from encoding.
         insize Size of input in bytes
         @return The size of the output
         */
        public static int Compress(ref byte[] input, ref byte[] output, uint insize)
        {
            byte thisSymbol, nextSymbol, bestMarker;
            uint inPos, outPos, i, thisRunLen;
            uint[] symbolCounts = new uint[256];

            if (insize < 1)
            /* empty files are easy to compress */
                return 0;

            /* set all symbol counts to 0 */
            for (i = 0; i < 256; i++)
                symbolCounts[i] = 0;

            /* count up all symbols */
            for (i = 0; i < insize; i++)
                symbolCounts[input[i]] += 1;

            /* the best marker is the least used symbol */
            bestMarker = 0;
            for (i = 1; i < 256; i++)
                if (symbolCounts[i] < symbolCounts[bestMarker])
                    bestMarker = (byte)i;

            output[0] = bestMarker;
            outPos = 1;

            thisSymbol = input[0];
            inPos = 1;
            thisRunLen = 1;

            if (insize >= 2)
            {
                nextSymbol = input[inPos++];
                thisRunLen = 2;

                do
                {
                    /*  if we're in a run, keep counting */
                    if (thisSymbol == nextSymbol)
                    {
                        while ((inPos < insize) &&
                               (thisSymbol == nextSymbol) && (thisRunLen < (1 << 15)))
                        {
                            nextSymbol = input[inPos++];
                            thisRunLen++;
                        }

                        if (thisSymbol == nextSymbol)
                        {
                            /* last symbol is in this run */
                            _RLE_WriteRep(ref output, ref outPos, bestMarker, thisSymbol, thisRunLen);
                            if (inPos < insize)
                            {
                                thisSymbol = input[inPos++];
                                thisRunLen = 1;
                            }
                            else
                            {
                                thisRunLen = 0;
                            }
                        }
                        else
                        {
                            /* only the symbols before nextSymbol are in the run */
                            _RLE_WriteRep(ref output, ref outPos, bestMarker, thisSymbol, thisRunLen - 1);
                            thisSymbol = nextSymbol;
                            thisRunLen = 1;
                        }
                    }
                    else
                    {
                        /* if we're not in a run, write a byte */
                        _RLE_WriteNonRep(ref output, ref outPos, bestMarker, thisSymbol);

                        /* and setup next iteration */
                        thisSymbol = nextSymbol;
                        thisRunLen = 1;
                    }

                    if (inPos < insize)
                    {
                        nextSymbol = input[inPos++];
                        thisRunLen = 2;
                    }
                } while ((inPos < insize) || (thisRunLen >= 2));
            }

            if (thisRunLen == 1)
            {
                _RLE_WriteNonRep(ref output, ref outPos, bestMarker, thisSymbol);
            }

            return (int)outPos;
        }

        /******************************************************************************/
        /**
         *    Expands input using run length encoding.
         *    @param input Location of input for encoding.
         *    @param output Location of output from encoding.
         insize Size of input in bytes
         *    @return The size of the ouput
         */
        public static int Uncompress(ref byte[] input, ref byte[] output, uint insize)
        {
            byte symbol, nextSymbol;
            uint inPos, outPos, i, runCount;

            if (insize < 1)
            /* empty files are easy to expand */
                return 0;
            symbol = input[0];
            inPos = 1;
            outPos = 0;

            do
            {
                nextSymbol = input[inPos++];

                if (nextSymbol == symbol)
                {
                    uint ic = input[inPos++];  /* get run length            */
                    if (ic <= 2)
                    {
                        for (i = 0; i <= ic; i++)
                            output[outPos++] = symbol;
                    }
                    else
                    {
                        if ((ic & 0x80) == 0x80)
                            ic = ((ic & 0x7f) << 8) + input[inPos++];
                        /* get run length            */
                        runCount = ic;

                        nextSymbol = input[inPos++];

                        for (i = 0; i <= runCount; i++)
                            output[outPos++] = nextSymbol;
                    }
                }
                else
                {
                    output[outPos++] = nextSymbol;
                }
            } while (inPos < insize);

            return (int)outPos;
        }

    }

    #endregion RUN LEN ENCODING
}
