/*
 * Keeps title/value pairs in an XML file whose root element zentefen is in the zentefen_cfg
 * namespace, each pair stored as a cfg element with titolo and valore children. The constructor
 * loads the file; if loading fails, it writes an empty root document and loads that instead. All
 * methods share one XPathNavigator. GetValue scans from the root and leaves the navigator on the
 * matching cfg element, and SetValue and remove edit or delete whatever it points at. Each change
 * is saved to the file immediately.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Text;

namespace ZENTEFEN
{
    public class OldSettings
    {
		private XmlDocument xmlDoc;
		private XPathNavigator xmlNav;
		private string filename;
		private string ns = "zentefen_cfg";
		private string root = "zentefen";	

		public OldSettings(string fn)
		{
				filename=fn;
				xmlDoc = new XmlDocument();
		
				//prova a caricare l'XML. se non ci riesce lo crea
				try
				{
					xmlDoc.Load(filename);			
				}	
				catch
				{
					//creo il file
					using (FileStream fs = File.Open(filename, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						// The default namespace here must equal ns, or every lookup that passes ns
						// would find nothing in a freshly created file.
						const string s = "<zentefen xmlns=\"zentefen_cfg\">\r\n</zentefen>";

						UTF8Encoding encoding = new UTF8Encoding(true);

						Byte[] b = encoding.GetBytes(s);	
						fs.Write(b, 0, b.Length);
					}
					xmlDoc.Load(filename);			
				}

				xmlNav = xmlDoc.CreateNavigator();
				xmlNav.MoveToRoot();			
		}
 
		private void save()
		{
			xmlDoc.Save(filename);
		}
		
		private bool Next()
		{
			// MoveToFollowing walks forward in document order from the current position, so
			// repeated calls after reset visit each cfg element once and return false past the
			// last.
			return xmlNav.MoveToFollowing("cfg", ns);	
		}

		private string getTitolo()
		{
			xmlNav.MoveToChild("titolo", ns);
			string value = xmlNav.Value;
			xmlNav.MoveToParent();
			return value.Trim();
		}

		private string getValore()
		{
			xmlNav.MoveToChild("valore", ns);
			string value = xmlNav.Value;
			xmlNav.MoveToParent();
			return value.Trim();
		}

		private void reset()
		{
			xmlNav.MoveToRoot();
		}
		
		public bool SetValue(string titolo, string valore)
		{
			if (this.GetValue(titolo)!=null)
			{
				xmlNav.MoveToChild("valore", ns);
				xmlNav.SetValue(valore);
				xmlNav.MoveToParent();
				xmlDoc.Save(filename);			
				return true;
			}
			else return false;
		}
		
		public bool AddIfNotExist(string titolo, string valore)
		{
			// Returns false when it had to add the entry, true when the title already existed.
			if (this.GetValue(titolo)==null)
			{
				AddEntry(titolo, valore);
				return false;
			}
			else return true;
		}

		public string GetValue(string titolo)		
		{	
			reset();
			while(Next() )
			{				
				if (getTitolo()==titolo)
				{					
					return getValore();
				}			
			}
			return null;
		}
		
		public bool AddEntry(string titolo, string valore)
		{
			reset();
			xmlNav.MoveToChild(root, ns);
	
			XmlWriter writer = xmlNav.AppendChild();

			writer.WriteStartElement("cfg");
			writer.WriteElementString("titolo", titolo);
			writer.WriteElementString("valore", valore);						
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			
			xmlNav.MoveToParent();
			xmlDoc.Save(filename);
			return true;
		}

		public bool remove(string titolo)
		{
			if (this.GetValue(titolo)!=null)
			{
				xmlNav.DeleteSelf();				
				xmlNav.MoveToParent();
				xmlDoc.Save(filename);
				return true;
			}
			else return false;
		}

    }
}
