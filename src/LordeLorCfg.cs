using System;
using System.IO;
using System.Xml.Serialization;

namespace LordeLor
{
	/// <summary>
	/// classe che gestisce il salvataggio locale all'utente delle configurazioni
	/// </summary>
	[Serializable()]
	public class LordeLorCfg
	{
		public string TemaCorrente;
		/// <summary>
		/// XmlSerializer writes and reads only public fields and needs the public parameterless
		/// constructor, so a new setting must be a public member with its default set here.
		/// </summary>
		public double Soglia = 30;

		public int nuovo_ricerca_dati = 5;

		public int nuovo_stat_giulia = 5;

		public LordeLorCfg()
		{
		}

		/// <summary>
		/// salva la classe in locale all'utente per la configurazione
		/// </summary>
		public void Save()
		{
			//serializzo la classe così non perdo i dati
			XmlSerializer serializer = new XmlSerializer(typeof(LordeLorCfg));

			//inizializzo lo stream
			TextWriter w = new StreamWriter(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\LordeLorCfg.xml");

			//salvo
			serializer.Serialize(w,this);

			//chiudo
			w.Close();
		}

		/// <summary>
		/// carica i dati nella classe se esiste il file di configurazione
		/// </summary>
		/// <returns></returns>
		static public LordeLorCfg Load()
		{
			string fname = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\LordeLorCfg.xml"; 
			
			// With no file yet, defaults are returned with a starting theme; nothing is written
			// until Save is called.
			if(File.Exists(fname))
			{
				//serializzo la classe 
				XmlSerializer serializer = new XmlSerializer(typeof(LordeLorCfg));
				//inizializzo lo stream
				TextReader r = new StreamReader(fname);
			
				//carico la classe in una variabile locale
				LordeLorCfg zentefenCfgTmp;
				try
				{
					zentefenCfgTmp = (LordeLorCfg)serializer.Deserialize(r);
				}
				finally
				{
					//chiudo
					r.Close();
				}

				return zentefenCfgTmp;
			}
			else
			{
				return new LordeLorCfg(){ TemaCorrente = "ZENTEFEN Classico"};
			}


			
		}

	}
}
