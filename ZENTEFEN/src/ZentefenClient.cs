/*
 * Client for a TCP request/reply protocol. Each request is a four-letter command code plus
 * length-prefixed arguments, RLE-compressed and written to the socket. Each reply is read as a
 * flag, a length and a body that is split into Parameters. ConOpen connects and performs the SSOP
 * handshake, and the Collega methods then open the archive, warehouse and tables. Most other
 * methods send one command and copy Parameters into shared fields or CSV files. Results and errors
 * live in shared instance state, so Parameters must be read before the next command.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using dbtab;


namespace ZENTEFEN{
public class ZentefenClient {

	//Variabili
	enum FIND {FIRST, NEXT};
	enum UNLOCK {Locked, YES};

	protected string
		nomeApp;
	protected string //nome dell'applicazione. serve per il DEBUG
		server; //server x la lettura remota del file putty.ini

	protected int
		porta; //porta x la connessione ZENTEFEN in locale

	protected Socket		
		sock; //il socket x la comunicazione

	public bool 
		Connesso;

	/// <summary>
	/// Replaced on each well-formed O reply: one byte array per reply parameter, in order.
	/// </summary>
	public byte[][]
		Parameters; //blukcs di byte di risposta alla connessione

	/// <summary>
	/// Taken from the reply header; reset to 0 when an O reply is malformed.
	/// </summary>
	public int
		num_par; //numero di parametri realmenete utilizzati ( non e` il numero di Parameters)

	private int
        num_term, //numero dei posti di lavoro
		err_zentefen, // codice di errore del programma ZENTEFEN o < 0 x errore del systema
		err_sys; // codice di errore del systema
	
	public string 
		err_msg; // messaggio di errore

	public RECORD_MAGAZZINO
		Warehouse = new RECORD_MAGAZZINO();

	public RECORD_ARCHIVIO
		Archive = new RECORD_ARCHIVIO();

	public RECORD_INVMAG
		inv = new RECORD_INVMAG();

	protected bool 
		tab_aperto = false;
	public string 
		codice_regione,
		regione,
		nota_gu,
		nome_farmacia;

	public Fornitore
		fornitori;
	public Operatore
		operatori;

	public string
		CodiceMinsan;

	public string
		uuname; 
    
	
	public enum TipoProgressione
	{
		SenzaProgressione = 0,
		ProgressioneIniziale = 1,
		ProgressionePrimaDiOgniTab = 2
	}

	/// <summary>
	/// Overridable entry point used by the data commands; here it only forwards to CommandNoTry.
	/// </summary>
	protected virtual bool Command(string grp_oper, params object[] fmt)
	{
		return CommandNoTry(grp_oper, fmt);
	}

	public bool CommandNoTry(string grp_oper, params object[] fmt)
	{
		this.WriteCommand(grp_oper, fmt);
		return this.ReadCommand();
	}

	public bool WriteCommand(string grp_oper, params object[] fmt)
	{
		NetworkStream networkStream;

		try
		{
			networkStream = new NetworkStream(sock);
		}
		catch (Exception)
		{
			return false;
		}

		string buff_str;
		byte [] sBuff;
		byte [] outBuff;
		int _numByte = 0;
		// Header is the command code followed by the argument count as three digits; for example,
		// "AROP" with one argument gives "AROP001".
		buff_str = grp_oper + fmt.Length.ToString("0##");

		for(int i = 0 ; i < fmt.Length ; i++)
		{
			TypeCode type = Type.GetTypeCode(fmt[i].GetType());
			switch(type)
			{
				case TypeCode.Int32:
					int integer = (int) fmt[i];
					string t = integer.ToString();
					// An int is sent as its decimal text prefixed by a four-digit length, so 8000
					// becomes "00048000".
					buff_str += t.Length.ToString("0###") + t;
					break;
				case TypeCode.String:
						// gestione speciale di SSOP (usa sempre 12 byte + "uname")
						if (grp_oper == "SSOP")
						{
							// For SSOP the length field is always 0012, regardless of the string's
							// actual length.
							buff_str += "0012" + (string) fmt[i];
						}
						else
						{
							buff_str += ((string) fmt[i]).Length.ToString("0###") + (string)fmt[i];
						}
					break;
				// A byte[] reports TypeCode.Object. Only its length goes into the text, and its
				// raw bytes are appended after the whole header from the last argument, so a byte
				// array must come last, as in ArcWrite and MagWrite.
				case TypeCode.Object:
					buff_str += ((byte[])fmt[i]).Length.ToString("0###");
					_numByte = ((byte[])fmt[i]).Length;
					break;
			}
		}

		int len_outBuff;

		if (_numByte == 0)
			sBuff = Encoding.Default.GetBytes(buff_str);
		else
		{
			sBuff = new byte[buff_str.Length + _numByte];
			// Copying buff_str.Length bytes relies on Encoding.Default giving one byte per
			// character of the header.
			Array.Copy(Encoding.Default.GetBytes(buff_str), sBuff, buff_str.Length);				
			Array.Copy((byte[])fmt[fmt.Length-1], 0, sBuff, buff_str.Length, _numByte);	
		}
				
		// The packet is compressed into a fixed 80192-byte buffer, and only the returned
		// compressed length is sent.
		outBuff = new byte[80192];
        len_outBuff = RLE.Compress(ref sBuff, ref outBuff, (uint)sBuff.Length);
		networkStream.Write( outBuff, 0, len_outBuff);
  		return true;
	}

	/// <summary>
	/// Reply framing is a '1' byte when the body is compressed, then one raw byte giving how many
	/// ASCII digits follow, those digits as the body length, then the body. For example, '1', byte
	/// 3, "120" and then 120 bytes.
	/// </summary>
	public bool ReadCommand()
	{
		byte[] data;
		byte[] outBuff = new byte[80192];
		int len = 0;
		bool compressed = true;

		err_zentefen = err_sys = 0;

		// Preset so that a return on socket failure reports a connection failure.
		err_msg = "Connessione non riuscita";

		NetworkStream networkStream;

		try
		{
			networkStream = new NetworkStream(sock);
		}
		catch (Exception)
		{
			return false;
		}
		// leggo il comp_flag
		data = ReadFully(networkStream, 1);
		compressed = (Encoding.Default.GetString(data, 0, 1) == "1");
		// leggo il numero di byte dei quali è costituito il numero di bytes totale ricevuto
		data = ReadFully(networkStream, 1);
		int numDigitLen;
		numDigitLen = Convert.ToInt32(data[0]);
		// leggo il numero di bytes totale
		data = ReadFully(networkStream, numDigitLen);
		len = Convert.ToInt32(Encoding.Default.GetString(data, 0,numDigitLen));
		if (len < 0)
		{
			err_msg = "REPLY UNKNOWN";
			return false;
		}
		data = ReadFully(networkStream, len);

		if (compressed)
			RLE.Uncompress(ref data, ref outBuff, (uint)len);
		else 
			outBuff = data;

		num_par = 0;

		int parLen= 0 ;
		// An O body is 'O', a three-digit parameter count, then each parameter as a five-digit
		// length and that many bytes. For example, "O002" "00003abc" "00001x" yields Parameters
		// {"abc","x"}.
		int ptr= 4;//dalla 4 posizione ;  T;000;JJJJJJJJJJJJJJ(5 cifre lungh)JJJJJJJJ;

		if (Encoding.Default.GetString(outBuff,0,1)=="O")
		{
			num_par = Convert.ToInt32(Encoding.Default.GetString(outBuff,1,3));
			if (num_par < 0)
			{
				num_par = 0;
				err_msg = "REPLY UNKNOWN";
				return false;
			}
			Parameters = new byte[num_par][];
			for (int i=0;i<num_par;i++)			
			{
				// Each length field and payload is checked against the buffer size; on failure no
				// parameters are reported and the reply counts as unknown.
				if (ptr > outBuff.Length - 5)
				{
					num_par = 0;
					err_msg = "REPLY UNKNOWN";
					return false;
				}
				parLen=Convert.ToInt32(Encoding.Default.GetString(outBuff,ptr,5));
				ptr+=5;				
				if (parLen < 0 || parLen > outBuff.Length - ptr)
				{
					num_par = 0;
					err_msg = "REPLY UNKNOWN";
					return false;
				}
				Parameters[i]=new byte[parLen];	
				Array.Copy(outBuff, ptr, Parameters[i], 0, parLen);	
				ptr+=parLen;
			}

			err_zentefen = err_sys = 0;
			err_msg = "";

		}			
		else if (Encoding.Default.GetString(outBuff,0,1)=="E")
		{
			// An E body is 'E', a three-digit program error code, a three-digit system error code,
			// a five-digit message length, and the message from offset 12. The call returns false
			// with the server's text in err_msg.
			err_zentefen = Convert.ToInt32(Encoding.Default.GetString(outBuff,1,3));
			err_sys = Convert.ToInt32(Encoding.Default.GetString(outBuff,4,3));
			parLen=Convert.ToInt32(Encoding.Default.GetString(outBuff,7,5));
			if (parLen < 0 || parLen > outBuff.Length - 12)
			{
				err_msg = "REPLY UNKNOWN";
				return false;
			}
			err_msg = Encoding.Default.GetString(outBuff,12,parLen);
			return false;
		}
		else
		{
			err_msg = "REPLY UNKNOWN";
			return false;
		}

		return true;
	}

    /// <summary>
    /// Loops until exactly numByte bytes are gathered, reading at most 32768 per call. Each pass
    /// adds 10 to waitCount (20 when Read throws), and the method throws IOException once the total
    /// exceeds 500000. A numByte of 0 returns an empty array after one pass.
    /// </summary>
    public static byte[] ReadFully(NetworkStream stream, int numByte)
    {

        int numBytesToRead = numByte;
        int numBytesRead = 0;
        byte[] outBuff = new byte[32768];
        using (MemoryStream memoryStream = new MemoryStream())
        {
            long waitCount = 0;
            do
            {
                int n;
                try
                {
                    n = stream.Read(outBuff, 0, outBuff.Length > numBytesToRead ? numBytesToRead : outBuff.Length);
                }
                catch
                {
                    waitCount += 10;
                    n = 0;
                }
                if (n != 0)
                {
                    numBytesRead += n;
                    numBytesToRead -= n;
                    memoryStream.Write(outBuff, 0, n);
                    waitCount += 10;
                }
                else
                    waitCount += 10; // connessione chiusa: non aspettare per sempre
                if (waitCount > 500000)
                    throw new IOException("Errore di comunicazione con il server");
            } while (numBytesRead < numByte);
            return memoryStream.ToArray();
        }
    }
	public bool ConOpen()
	{
		return ConOpen(this.server, this.porta);
	}

	public bool ConOpen(string server, int port)
	{
		return ConOpen(server, port, "");
	}

	public bool ConOpen(string server, int port, string uuname)
	{
		return ConOpen(server, port, uuname, -1);
	}

	/// <summary>
	/// The server is tried first as a literal IP and then through DNS, using the first address. If
	/// both fail, a fixed fallback address on port 8877 is used. An invalid port with a literal IP
	/// also falls back to 8877.
	/// </summary>
	public bool ConOpen(string server, int port, string uuname, int nterm)
	{
		this.uuname = uuname;

		IPAddress ip;
		IPEndPoint ipEnd;
		IPHostEntry li;
		try 
		{
			ip = IPAddress.Parse(server);	
			try
			{
				ipEnd = new IPEndPoint(ip, port);
			}
			catch
			{
				//prova la porta di default
				ipEnd = new IPEndPoint(ip, 8877);
			}			
		}
		catch
		{
			try
			{
				li = Dns.GetHostEntry(server);
				ipEnd = new IPEndPoint(li.AddressList[0], port);
			}
			catch
			{		
				ip = IPAddress.Parse("192.168.1.1");
				ipEnd = new IPEndPoint(ip, 8877);
			}
		}

		Socket s = new Socket(ipEnd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

        try
        {
            s.Connect(ipEnd);
        }
        catch
        {
            s.Close();
            err_msg = "Impossibile connettersi alla macchina Linux! Controllare la configurazione.";
            return false;
        }
	    

		if ( s.Connected)
		{
			this.sock = s;
		}
		else
		{
			return false;
		}

		// The handshake string is the prefix plus uuname padded to 10 characters, followed by
		// nterm as two digits when it is given; nterm 3, for example, adds "03".
		bool r;
		//ricevi la risposta
		if (nterm != -1) //ssop deve passare lo uname
			r = this.CommandNoTry("SSOP", ":Zentefen-sErVeR:" + uuname.PadRight(10,' ') + nterm.ToString().PadLeft(2, '0'));
		else
			r = this.CommandNoTry("SSOP", ":Zentefen-sErVeR:" + uuname.PadRight(10,' '));

		//errori nella ricezione o negoziazione o NON connessione in rete
		if ( r )
		{
			this.Connesso = true;
			// The first SSOP reply parameter is parsed as the number of workstations.
			this.num_term = Convert.ToInt32(Encoding.Default.GetString(Parameters[0]));
		}

		return r;
	}
       
	/// <summary>
	/// Acts only while Connesso. SSCL is written without reading a reply, and any exception is
	/// ignored. Returns true when not connected.
	/// </summary>
	public bool ConClose()
	{
		bool res = true;
		if (Connesso)
		{
			try
			{
				res = this.WriteCommand("SSCL", "");
				if (sock != null) 
					sock.Close();
			}
			catch
			{
				//non importa
			}
		
			Connesso = false;
		}
		return res;
	}

	public bool ArcOpen(int lOpenMode)
	{
		bool r = this.CommandNoTry("AROP", lOpenMode);
		if ( r ) {

			// The first reply parameter holds the archive's total record count.
			Archive.totale_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));					
			Archive.aperto = true;
			return true;
		}
		return false;
	}
	
	public bool ArcNumRec()
	{
		if (this.Command("ARNR", "") )
		{
			Archive.totale_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));					
			return true;
		}
		return false;
	}

	public bool ArcClose()
	{
		this.CommandNoTry("ARCL", "");
		Archive.aperto = false;
		return true;
	}

	public bool ArcRead(int lRecNum, int lUnlock, string szRegionCode)
	{
		if ( this.Command("ARRD", lRecNum, lUnlock, szRegionCode) )
		{
			Archive.Carica(Parameters[0]);			
			Archive.numero_record = lRecNum;
			return true;
		}
		// On failure the record number is cleared to 0, while Archive keeps its previous contents.
		Archive.numero_record = 0;
		return false;
	}

	public bool ArcFind(int lIndex, string szKey, string szCond, int lNext, int lUnlock, string szRegionCode)
	{
		if ( this.Command("ARFN", lIndex, szKey, szCond, lNext, lUnlock, szRegionCode) )
		{
			// Unlike MagFind, which reloads the existing Warehouse, a fresh record is built here.
			// Parameter 1 holds the record data and parameter 0 holds its number.
			Archive = new RECORD_ARCHIVIO();
			Archive.Carica(Parameters[1]);
			Archive.numero_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));
			return true;
		}
		return false;
	}
	

	public bool ArcWrite(int lRecNum)
	{
		// Scarica's byte array goes last and is sent raw after the header.
		if ( this.Command("ARWR", lRecNum, Archive.Scarica()) )
		{
			return true;
		}
		return false;
	}

	public bool MagOpen(int lOpenMode)
	{
		bool r = this.CommandNoTry("MAOP", lOpenMode);
		if ( r ) {

			Warehouse.totale_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));					
			Warehouse.aperto = true;
		}
		return r;
	}

	public bool MagClose()
	{
		this.CommandNoTry("MACL", "");
		Warehouse.aperto = false;
		return true;
	}

	public bool MagNumRec()
	{
		if ( this.Command("MANR", "") )
		{
			Warehouse.totale_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));					
			return true;
		}
		return false;
	}

	public bool MagRead(int lRecNum, int lUnlock)
	{
		if ( this.Command("MARD", lRecNum, lUnlock) )
		{
			Warehouse.Carica(Parameters[0]);			
			Warehouse.numero_record = lRecNum;
			return true;
		}
		Warehouse.numero_record = 0;

		return false;
	}

	public bool MagFind(string szPriKey, int lUnlock)
	{
		if ( this.Command("MAFN", szPriKey, lUnlock) )
		{
			Warehouse.Carica(Parameters[1]);
			Warehouse.numero_record = Convert.ToInt32(Encoding.Default.GetString(Parameters[0],0,Parameters[0].Length));
			return true;
		}
		return false;
	}

	public bool MagWrite(int lRecNum)
	{
		if ( this.Command("MAWR", lRecNum, Warehouse.Scarica()) )
		{
			return true;
		}
		return false;
	}

	public bool MagRettCampo(int MagRecNum, int ArcRecNum, string CodiceCampo,  string ValoreCampo)
	{
		// Sends both record numbers and the field code and value; the reply contents are not read.
		if ( this.Command("MART", MagRecNum, ArcRecNum, CodiceCampo, ValoreCampo) )
		{
			return true;
		}
		return false;
	}

	public bool TabOpen(int lOpenMode)
	{
		bool r = this.CommandNoTry("TAOP", lOpenMode);
		if ( r )
		{
			tab_aperto = true;
			return true;
		}
		return false;
	}

	public bool TabClose()
	{
		this.CommandNoTry("TACL", "");
		tab_aperto = false;
		return true;
	}
	
	public bool TabGetRegion()
	{
		if (this.CommandNoTry("TARG", ""))
		{
			codice_regione = util.bytearray_to_string(Parameters[0]);
			regione = util.bytearray_to_string(Parameters[1]);
			return true;
		}
		return false;
	}
	
	public bool TabGetNotaGU(string szKey, string szRegionCode)
	{
		if (this.Command("TAGU", szKey, szRegionCode))
		{
			nota_gu = util.bytearray_to_string(Parameters[0]);
			return true;
		}
		return false;
	}

	public bool InvMag(string BarCode, int quantita, string posizione)
	{
		if (this.Command("MAIN", BarCode, quantita, posizione) )
		{
			inv.Carica(Parameters[0]);
			return true;
		}
		return false;
	}

	public bool CfgGetNomeFarm()
	{
		if (this.CommandNoTry("CFNF", ""))
		{
			nome_farmacia = util.bytearray_to_string(Parameters[0]).Trim();
			// Overwrites farmacia.csv in util.tmp_dir with the single name line.
			StreamWriter sw = new StreamWriter(util.tmp_dir+"\\farmacia.csv");
			using (sw)
			{
				sw.WriteLine("{0}",nome_farmacia);
			}
			return true;
		}

		return false;
	}

	public bool CfgGetNomiFornitori()
	{
		if (this.CommandNoTry("CFFO", ""))
		{
			// The extra slot holds the added "DD" entry. Each parameter's first two characters are
			// the code and the trimmed rest is the name, so "01ABC  " gives code "01" and name
			// "ABC".
			fornitori = new Fornitore(this.num_par+1);
			fornitori.numero_record = this.num_par+1;

            int i = 0;
			for (;i<this.num_par;i++)
			{
				fornitori.codice[i] = util.bytearray_to_string(Parameters[i]).Substring(0,2);
				fornitori.nome[i] = util.bytearray_to_string(Parameters[i]).Substring(2).Trim();
			}
			fornitori.codice[i] = "DD";
			fornitori.nome[i] = "Acquisti diretti";
			fornitori.WriteCsv(util.tmp_dir+"\\fornitori.csv");

			return true;
		}

		return false;
	}

	public bool CfgGetNomiOperatori()
	{
		if (this.CommandNoTry("CFOP", ""))
		{
			// Same split as the suppliers, but with exactly num_par entries and no added entry.
			operatori = new Operatore(this.num_par);
			operatori.numero_record = this.num_par;

			for (int i = 0; i < this.num_par; i++)
			{
				operatori.codice[i] = util.bytearray_to_string(Parameters[i]).Substring(0,2);
				operatori.nome[i] = util.bytearray_to_string(Parameters[i]).Substring(2).Trim();
			}
			operatori.WriteCsv(util.tmp_dir+"\\operatori.csv");

			return true;
		}

		return false;
	}

	public void printerr()
	{
		Console.WriteLine("{3} ZENTEFEN:{0:0##} System:{1:0##} - {2}", err_zentefen, err_sys, err_msg, DateTime.Now);
	}

	public void printdesc()
	{
		Console.WriteLine(Encoding.Default.GetString(Parameters[1],15,30));
	}

	/// <summary>
	/// Reads archive records 1 to nrec. For each record found, it counts a warehouse hit when
	/// movimentato is "M" and a note hit when nota_gu is not five spaces, then prints reads per
	/// second. The opened files are left open.
	/// </summary>
	public void speed(int nrec)
	{
		DateTime start = DateTime.Now;

		ArcOpen((int)LOCK.READ);
		MagOpen((int)LOCK.READ);
		TabOpen((int)LOCK.READ);

		int rec_con_dati = 0;
		int rec_in_magazzino = 0;
		int rec_con_note_gu = 0;

		for (int i = 1; i <= nrec; i++)
		{
			if (ArcRead(i, (int)UNLOCK.YES, " "))
			{
				rec_con_dati++;					
				if (Archive.movimentato == "M" && MagFind(Archive.primario, (int)UNLOCK.YES))
					rec_in_magazzino++;
				if (Archive.nota_gu != "     " && TabGetNotaGU(Archive.nota_gu.Trim(), " "))
					rec_con_note_gu++;
			}
		}
		TimeSpan sec = DateTime.Now - start;

		Console.WriteLine("Tempo:{0} Letture al secondo:{1:####}", sec.TotalSeconds, nrec / sec.TotalSeconds);
		Console.WriteLine("Letture richieste   : {0}", nrec);
		Console.WriteLine("Totale Rec Archivio : {0}", rec_con_dati);
		Console.WriteLine("Totale Rec Magazzino: {0}", rec_in_magazzino);
		Console.WriteLine("Totale Note Gu      : {0}", rec_con_note_gu);
	}


	public enum LOCK
	{
		READ,
		WRITE
	}

	public ZentefenClient(string host, int port)
	{
		server = host;	
		porta = port;
	}

	public ZentefenClient(string host, int port, string nome_app) : this(host, port)
	{
		nomeApp = nome_app + " - Inizializzazione";
	}

	/// <summary>
	/// Reads "key=value" lines. The keys server and porta are matched trimmed and
	/// case-insensitively, other keys are ignored, and a later line overrides an earlier one.
	/// </summary>
	public ZentefenClient(string fileconf)
	{
		StreamReader sr = new StreamReader(fileconf);
		using (sr)
		{
			string s;
			string[] arr;

			while ((s=sr.ReadLine()) != null)
			{
				arr = s.Split('=');
				if (arr[0].Trim().ToLower() == "server")
					server = arr[1].Trim();
				if (arr[0].Trim().ToLower() == "porta")
					porta = Convert.ToInt32(arr[1].Trim());
			}			
		}
	}

	public bool CollegaFull()
	{
		bool r = ConOpen(this.server, this.porta);
		if (!r) return r;

		// &= does not short-circuit, so every later step still runs after one fails, and the
		// result is true only if all succeed.
		r &= ArcOpen((int)LOCK.WRITE);
		r &= MagOpen((int)LOCK.WRITE);
		r &= TabOpen((int)LOCK.WRITE);
		r &= TabGetRegion();
		r &= CfgGetNomeFarm();
		r &= CfgGetNomiFornitori();
		r &= CfgGetNomiOperatori();

		return r;
	}

	public bool Collega()
	{
		// Seven spaces as the user name, which the handshake pads to 10.
		return Collega("       ");
	}

	public bool Collega(string uuname)
	{
		return Collega(uuname, -1);
	}

	/// <summary>
	/// Only connects and performs the handshake; nothing is opened.
	/// </summary>
	public bool CollegaBd(string uuname)
	{
		return ConOpen(this.server, this.porta, uuname);
	}


	public bool Collega(string uuname, int nterm)
	{
		bool r = ConOpen(this.server, this.porta, uuname, nterm);
		if (!r) return r;

		r &= ArcOpen((int)LOCK.WRITE);
		r &= MagOpen((int)LOCK.WRITE);
		r &= TabOpen((int)LOCK.WRITE);
		r &= TabGetRegion();
		
		return r;
	}

	public bool Scollega()
	{
		// The three close methods always return true, so the result depends on ConClose alone.
		bool r = ArcClose();
		r &= MagClose();
		r &= TabClose();
		r &= ConClose();
		return r;
	}
	
	private enum INDEX {
		CODICE=1, MINSAN=2, EAN=3, DESCR=4, DITTA=5, SOST=6, AVVISO=7, 
		AVVISO_B=8, GM=9, ATC=10, DESCR_SEQ =11, RIF=12 }


	/// <summary>
	/// Picks the search index from the key. A "/" prefix selects the sequential description index
	/// and the "-" prefixes select specific indices. A key not starting with a digit, or shorter
	/// than 6, uses the description index. Otherwise length 6 selects CODICE, 9 selects MINSAN and
	/// any other length selects EAN, so "012345678" maps to MINSAN.
	/// </summary>
	private int QualeIndice(string chiave)
	{
		if (chiave.StartsWith("/"))
			return (int)INDEX.DESCR_SEQ;
		else if (chiave.StartsWith("-D"))
			return (int)INDEX.DITTA;
		else if (chiave.StartsWith("-S"))
			return (int)INDEX.SOST;
		else if (chiave.StartsWith("-A"))
			return (int)INDEX.AVVISO;
		else if (chiave.StartsWith("-B"))
			return (int)INDEX.AVVISO_B;
		else if (chiave.StartsWith("-G"))
			return (int)INDEX.GM;
		else if (chiave.StartsWith("-T"))
			return (int)INDEX.ATC;
		else if (chiave.StartsWith("-H"))
			return (int)INDEX.RIF;
		else if (chiave.Length == 0 || !Char.IsDigit(chiave, 0))
			return (int)INDEX.DESCR;
		else if (chiave.Length < 6)
			return (int)INDEX.DESCR;
		else if (chiave.Length == 6)
			return (int)INDEX.CODICE;		
		else if (chiave.Length == 9)
			return (int)INDEX.MINSAN;
		else
			return (int)INDEX.EAN;			
	}

	public bool Cerca(string ricerca, int next)
	{		
		int pos, pos1, pos2;
		string chiave;
		string condizione = "";

		// The split point is the first '/' or ';' found after position 0. "aspirina/10" splits
		// into key "aspirina" and condition "/10", while "/abc" stays whole so that QualeIndice
		// sees its leading '/'.
		pos1 = ricerca.IndexOf('/');
		pos2 = ricerca.IndexOf(';');
		if (pos1>0 && pos2>0)
		{
			//scelgo il min
			if (pos2>pos1)
				pos = pos1;
			else
				pos = pos2;
		}
		else if (pos1>0)
		{
			pos = pos1;
		}
		else
		{
			pos = pos2;
		}

		if (pos > 0)
		{
			chiave = ricerca.Substring(0, pos);
			condizione = ricerca.Substring(pos);
		}
		else
		{
			chiave = ricerca;		
		}

		int indice = QualeIndice(chiave);

		return this.ArcFind(indice, chiave, condizione, next, (int)ZentefenClient.UNLOCK.YES, this.codice_regione);
	}

	public bool Login(string sec_point, string oper, string pass)
	{
		// Sends the security point, operator and password as three length-prefixed strings.
		this.WriteCommand("SEOA", sec_point, oper, pass);
		return this.ReadCommand();
	}

	/// <summary>
	/// Reads a reply without sending anything and returns parameter 0 as an integer. A failed reply
	/// becomes an exception carrying err_msg.
	/// </summary>
	public int leggiAvanzamento()
	{
		int barpos;
		if (this.ReadCommand())
		{
	        barpos = Convert.ToInt32(Encoding.Default.GetString(Parameters[0]));			
		}
		else
		{
			throw new Exception(err_msg);
		}

        return barpos;

	}

	/// <summary>
	/// Reads a reply without sending anything. Parameters 4 and 5 are optional, with "" and
	/// "default" used when absent. Any failure fills placeholder values with a count of "0", so the
	/// parse check below throws only when the server sent a non-numeric count.
	/// </summary>
	public string[] leggiTabsHeader()
	{
		string[] dati = new string[6];

		try
		{
			if (!this.ReadCommand())
				throw new Exception(err_msg);
			dati[0] = Encoding.Default.GetString(Parameters[0]);
			dati[1] = Encoding.Default.GetString(Parameters[1]);
			dati[2] = Encoding.Default.GetString(Parameters[2]);
			dati[3] = Encoding.Default.GetString(Parameters[3]);
			if (Parameters.Length > 4)
				dati[4] = Encoding.Default.GetString(Parameters[4]);
			else
				dati[4] = "";
			if (Parameters.Length > 5 && Parameters[5].Length>0)
				dati[5] = Encoding.Default.GetString(Parameters[5]);
			else
				dati[5] = "default";
		}
		catch
		{
			dati[0] = "0";
			dati[1] = "Errore di comunicazione";
			dati[2] = "n/a";
			dati[3] = "";
			dati[4] = "";
			dati[5] = "default";
		}

		//qui l'intestazione è andata a buon fine?
		try
		{
			Int32.Parse(dati[0]);
		}
		catch
		{
			throw new Exception("Errore n. " + ((int)errori.tabs_header_numero_tabs_non_valido).ToString() + ", " + errori.tabs_header_numero_tabs_non_valido.ToString().Replace("_", " ") + ".");
		}

		return dati;
	}

	public string[][] leggiIntestazioneColonne()
	{
		if (!this.ReadCommand())
			throw new Exception(err_msg);
		
		string[][] dati = new String[2][];
		
		dati[0] = new String[Parameters.Length]; //tipi
		dati[1] = new String[Parameters.Length]; //nomi

		for (int i=0;i<Parameters.Length;i++)
		{
			// The first character of each parameter is the column type and the name starts at
			// index 2, skipping the character in between.
			dati[0][i] = Encoding.Default.GetString(Parameters[i])[0].ToString();
			dati[1][i] = Encoding.Default.GetString(Parameters[i]).Substring(2);
		}

		return dati;
	}

	public string[] leggiRiga()
	{
		if (!this.ReadCommand())
			throw new Exception(err_msg);
		
		string[] dati = new string[this.Parameters.Length];

		for (int k=0;k<this.Parameters.Length;k++)
		{
			dati[k] =  Encoding.Default.GetString(Parameters[k]);
		}

		//qui la riga è valida?
		if (!( dati[0] == "0" || dati[0] == "1" || dati[0] == "2"))
		{
			throw new Exception("Errore n. " + ((int)errori.trasmissione_righe_livello_non_valido).ToString() + ", " + errori.trasmissione_righe_livello_non_valido.ToString().Replace("_", " ") + ".");
		}

		return dati;
	}

}//class ZentefenClient

}
