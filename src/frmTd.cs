using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace LordeLor
{
	/// <summary>
	/// Classe che gestisce un form e il thread in cui e' visualizzato
	/// </summary>

	public class frmTd
	{
		public Form frm;
		public Thread td;
	
		public frmTd(Form frm, Thread td)
		{
			
			this.frm = frm;
			this.td = td;
			// Must be called before the thread is started; Windows Forms windows need a
			// single-threaded apartment, and Thread throws if the state is set after Start.
			this.td.SetApartmentState(ApartmentState.STA);
		}

	}
	/// <summary>
	/// Classe con il compito di gestire e memorizzare dei form e il thread in cui sono stati avviati
	/// </summary>
	/// motivo della sua creazione: bisogna al fatto che thread non hanno accesso agli elementi del thread 
	/// principale ad eccezione dei task por cui se aperti nel thread secondario non possono accedere agli elementi
	/// del thread main, questo mi ha creato grossi problemi perchè i miei form venivano aperti sempre in thread separati
	public class frmTds:ICollection 
	{
	
		private ArrayList frmTdArray = new ArrayList();

		/// <summary>
		/// property per leggere un elemento dalla lista
		/// </summary>
		public frmTd this[int index]
		{
			get 
			{
				// Any index at or past Count gives null instead of throwing; a negative index
				// still reaches ArrayList and throws.
				if(index < this.Count) 
				{
					return (frmTd)frmTdArray[index];
				}
				return null;
			}
		}
		
		public void CopyTo(Array a, int index)
		{
			frmTdArray.CopyTo(a, index);
		}
		
		public int Count 
		{
			get { return frmTdArray.Count; }
		}
		
		public object SyncRoot 
		{
			// The collection itself is the lock object, and IsSynchronized reports false, so
			// callers must lock on it themselves.
			get { return this; }
		}
		
		public bool IsSynchronized 
		{
			get { return false; }
		}
		
		public IEnumerator GetEnumerator() 
		{
			return frmTdArray.GetEnumerator();
		}

		
		/// <summary>
		/// funzione che aggiunge un frmTd e ritorna l'elemento aggiunto
		/// </summary>
		/// <param name="frm"></param>
		/// <param name="td"></param>
		/// <returns></returns>
		public frmTd Add(Form frm, Thread td)
		{
			frmTd nuovo = new frmTd(frm, td);
			frmTdArray.Add(nuovo);

			return nuovo;
		}


		/// <summary>
		/// funzione che rimuove un frmtd dalla lista ma NON lo elimina fisicamente
		/// </summary>
		public frmTd Remove(frmTd rmFrmTd)
		{
			// A frmTd not in the list is ignored. The form and thread are left untouched, and the
			// same object is returned.
			frmTdArray.Remove(rmFrmTd);

			return rmFrmTd;
		}



		/// <summary>
		/// funzione che attraverso l'uso di un iterator ritorna le sole form attive
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<Form> ListActFrm()
		{
			for(int i = 0; i < this.Count; i++)
			{
				// A thread counts as active while IsAlive is true, so entries whose thread has
				// ended stay listed but are skipped.
				if (this[i]!=null)
				{
					if(this[i].td.IsAlive)
					{
						yield return this[i].frm;
					}
				}
			}
		}

		/// <summary>
		/// funzione che attraverso l'uso di un iterator ritorna i soli frmtd attivi
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<frmTd> ListActFrmTd()
		{
			foreach(frmTd item in this.frmTdArray)
			{
				if (item.td.IsAlive)
				{			
					yield return item;
				}
			}
		}
	
		/// <summary>
		/// funzione che attraverso l'uso di un iterator ritorna i soli frmtd non attive 
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<frmTd> ListNonActFrmTd()
		{
			foreach(frmTd item in this.frmTdArray)
			{
				if(!item.td.IsAlive)
				{			
					yield return item;
				}
			}
		}

		/// <summary>
		/// funzione che attraverso l'uso di un iterator ritorna le sole form attive con l'id di confronto indicato
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<Form> ListActFrm(string idConfronto)
		{

			foreach(frmTd item in this.frmTdArray)
				{
				Console.WriteLine(((FrmStdStat)item.frm).infoForm.IdConfronto);
				// Every tracked form must be a FrmStdStat, or the cast throws while the caller is
				// iterating.
				if (item.td.IsAlive && ((FrmStdStat)item.frm).infoForm.IdConfronto == idConfronto)
				{
					yield return item.frm;
				}
			}
		}


		/// <summary>
		/// ritorna gli oggeti thread contenuti all'interno dell'array list
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerable<Thread> ListThread()
		{
			foreach(frmTd item in this.frmTdArray)
			{
				yield return item.td;
			}
		}

		/// <summary>
		/// funzione che controlla se esiste un form con lo stesso titolo
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public Form FindFromTitle(string title)
		{
			// Only forms on live threads are checked, and the first title that matches wins.
			foreach(Form item in this.ListActFrm())
			{
				if(item.Text == title)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// funzione che controlla se esiste un form con lo stesso titolo su frmtd
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public frmTd FindFromTitleFrmTd(string title)
		{
			foreach(frmTd item in this.ListActFrmTd())
			{
				if(item.frm.Text == title)
				{
					return item;
				}
			}
			return null;
		}
		

		public frmTd FindFromStringQueryFrmTd(string stringQuery)
		{
			foreach(frmTd item in this.ListActFrmTd())
			{
				// Compares the query string exactly; the first live match is returned and later
				// ones are ignored.
				if(((FrmStdStat)item.frm).infoForm.StringQuery == stringQuery)
				{
					return item;
				}
			}
			return null;
		}



	}
}
