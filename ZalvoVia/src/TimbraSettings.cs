using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

using ZENTEFEN;

namespace ZalvoVia
{
	[Serializable]
	public class TimbraSettings
	{
		public string testo = ""; // il testo del timbro
		public string data = ""; // la data del timbro
		public float margine_sx; // margine in pixel dal lato sinistro
		public float margine_top;
		public Boolean stampa_bordo; // true per stampare un bordo
		public FontStyle font_style;
		public int ruotato;
		public float margine_inv_sx; // margine in pixel dal lato sinistro
		public float margine_inv_top;

		public float margine_sx_sx; // margine in pixel dal lato sinistro
		public float margine_sx_top;
		public float margine_dx_sx; // margine in pixel dal lato sinistro
		public float margine_dx_top;

		public TimbraSettings()
		{

			// mette la data di oggi
			if (data == "")
				data = System.DateTime.Now.Day.ToString("00") + System.DateTime.Now.Month.ToString("00") + (System.DateTime.Now.Year - 2000).ToString("00");
		}

		public void Save()
		{
			XmlSerializer ser = new XmlSerializer(typeof(TimbraSettings));
			TextWriter tw = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
												+ @"\ZalvoVia.xml");
			ser.Serialize(tw, this);
			tw.Close();
		}

		public static TimbraSettings Load()
		{
			string fn = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
												+ @"\ZalvoVia.xml";
			if (File.Exists(fn))
			{
				XmlSerializer ser = new XmlSerializer(typeof(TimbraSettings));
				TimbraSettings ret;
				using (XmlTextReader reader = new XmlTextReader(fn))
				{
					reader.XmlResolver = null;
					ret = (TimbraSettings)ser.Deserialize(reader);
				}
				return ret;
			}

			// se non c'è un file, ottiene il default
			return new TimbraSettings();

		}
	}
}
