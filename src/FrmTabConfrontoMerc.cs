/*
 * Builds a comparison view of two sets of statistic tables taken over two periods, producing one
 * merged grid for each table whose title appears in both sets. The constructor makes the set with
 * the earlier start date the first (prima) side, so every difference is second period minus first.
 * The overridden read methods share cursors: tabp/tabs hold the current table pair, and
 * rigap/rigas hold the current row in each grid. leggiTabHeader must pick the pair and reset rigap
 * before leggiIntestazioneColonne fixes the column layout, slot count and spread cache that each
 * later leggiRiga call uses. Rows are paired by the text of their first cell, and a row found on
 * one side only takes zero for the other side.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ZENTEFEN;
using ZENTEFEN.WIN;
using static ZENTEFEN.GesData;

using XPExplorerBar;
using ZedGraph;

namespace LordeLor
{
	public class FrmTabConfrontoMerc : FrmTabStat
	{
		/// <summary>
		/// Index of the current table in prima. It starts at -1 because leggiTabHeader increments
		/// it before each search, so the first call examines index 0.
		/// </summary>
		private int tabp = -1;
		/// <summary>
		/// Index in seconda of the table whose title matches prima[tabp]; set by leggiTabHeader.
		/// </summary>
		private int tabs = -1;

		private ZENTEFEN.WIN.Tabelle prima;
		private ZENTEFEN.WIN.Tabelle seconda;

		/// <summary>
		/// Row cursor in the prima grid. A negative value means the row being emitted exists only
		/// in seconda, and rigas then points at it.
		/// </summary>
		private int rigap;
		/// <summary>
		/// Row cursor in the seconda grid. A value of -1 means the current prima row has no
		/// counterpart, so its second-period values read as zero.
		/// </summary>
		private int rigas;

		private FormInfo infoFormPrima;
		private FormInfo infoFormSeconda;

		/// <summary>
		/// Per prima column cache of the spread of (second minus first) differences; -1 marks a
		/// column that calcolaDiff2 has not computed yet.
		/// </summary>
		private float[] max_val_diff;

		#region Variabili di Lavoro

		/// <summary>
		/// Number of data slots per output row, counted from the column layout; leggiRiga sizes its
		/// array as this plus one for the level.
		/// </summary>
		private int privateNumPar;

		#endregion Variabili di Lavoro

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region .con, dis, visualizzaGraficoHandlers

		public FrmTabConfrontoMerc(win_zentefen cn, Tabelle a, Tabelle b, FormMain fm,
			FormInfo infoFormA, FormInfo infoFormB, string stringQuery) : 
		base(cn, fm, ZENTEFEN.zentefen.TipoProgressione.nessuna, "Confronto",
			"", periodi.confronto, "", "Confronto" + stringQuery)
		{
			InitializeComponent();

			// Orders the two sets chronologically whichever order the caller passed them in. Equal
			// start dates put b first.
			if (infoFormA.DataObj.DtInizio < infoFormB.DataObj.DtInizio)
			{
				prima = a;
				seconda = b;
				infoFormPrima = infoFormA;
				infoFormSeconda = infoFormB;
			}
			else
			{
				prima = b;
				seconda = a;
				infoFormPrima = infoFormB;
				infoFormSeconda = infoFormA;
			}

			btnCambiaPeriodo.Enabled = false;
			btnCambiaPeriodoNuovaF.Enabled = false;
			btnConfronto.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Matches the signature of fm.nuovoGraficoConfronto so that visualizzaGrafico can marshal
		/// the call through fm.Invoke.
		/// </summary>
		public delegate void frmNuovoGraficoConfrontoDelegate(DataGridView dgA,
			DataGridView dgB, FormInfo fiA, FormInfo fiB, List<string> lstButtonSub);

		#endregion .con, dis, visualizzaGraficoHandlers

		#region Override

		protected override void calcolaPeriodo()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				formSetup();

				rmTab();

				visualizzaTabellaV2();

				lblInfo.Text = lblInfo.Text.Replace("Periodo", "Confronto");
				this.Cursor = System.Windows.Forms.Cursors.Default;
				fineLettura();
			}
			catch (Exception exc)
			{
				MessageBox.Show("Errore di comunicazione con il server." + "\n\n" + "Descrizione: " + exc.Message,
					"Errore di comunicazione", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);

				// Any failure in the steps above is reported as a server communication error. The
				// connection lock is released before the form closes and the thread ends.
				cn.RlsLock();
				errorMainClose();
				Application.ExitThread();
			}
		}

		protected override string[] leggiTabsHeader()
		{
			// Slots are: count of comparable tables, window title, period description, and an
			// empty fourth entry.
			string[] str = new string[4];

			int tabelle_trovate = 0;

			// Each prima table with comparison enabled is counted once, as soon as a seconda table
			// with the same title is found, so duplicate titles in seconda do not inflate the
			// count.
			foreach (Tabella tp in prima)
			{
				if (((TabInfo)tp.Tab.Tag).ConfrontoAttivo)
				{
					foreach (Tabella ts in seconda)
					{
						if (tp.TitoloTab == ts.TitoloTab)
						{
							tabelle_trovate++;
							break;
						}
					}
				}
			}

			str[0] = tabelle_trovate.ToString();
			str[1] = "Confronto - " + infoFormPrima.TitleBar;
			str[2] = infoFormSeconda.Periodo + " rispetto al " + infoFormPrima.Periodo;
			str[3] = "";

			return str;
		}

		protected override string[] leggiTabHeader()
		{
			bool find_tab = true;
			// Advances tabp past tables that are not comparable. The inner loop has no break, so
			// tabs ends on the last seconda table with the same title.
			while (find_tab)
			{
				tabp++;
				for (int t = 0; t < seconda.Count; t++)
				{
					if (prima[tabp].TitoloTab == seconda[t].TitoloTab &&
						((TabInfo)prima[tabp].Tab.Tag).ConfrontoAttivo)
					{
						tabs = t;
						find_tab = false;
					}
				}
			}

			// Restarts the row cursor for the new table pair; leggiIntestazioneColonne reads the
			// column types from this row.
			rigap = 0;

			string[] str = new string[5];

			DataGridView dvg_prima = prima[tabp].Grid;
			DataGridView dvg_seconda = seconda[tabs].Grid;
			int righe = 0;
			bool trovato;
			// The row count is the union of row keys (first cell text): every prima row once, plus
			// each seconda row whose key is absent from prima. For example, prima A,B,C and
			// seconda B,C,D give 3 + 1 = 4.
			for (int rp = 0; rp < dvg_prima.Rows.Count; rp++)
			{
				trovato = false;
				for (int rs = 0; rs < dvg_seconda.Rows.Count; rs++)
				{
					if (dvg_prima.Rows[rp].Cells[0].Value.ToString() ==
						dvg_seconda.Rows[rs].Cells[0].Value.ToString())
					{
						righe++;
						// Setting the loop variable to Count ends the inner search at the first
						// match; the same idiom recurs throughout the file.
						rs = dvg_seconda.Rows.Count;
						trovato = true;
					}
				}
				if (!trovato)
				{
					righe++;
				}
			}
			for (int rs = 0; rs < dvg_seconda.Rows.Count; rs++)
			{
				trovato = false;
				for (int rp = 0; rp < dvg_prima.Rows.Count; rp++)
				{
					if (dvg_prima.Rows[rp].Cells[0].Value.ToString() ==
						dvg_seconda.Rows[rs].Cells[0].Value.ToString())
					{
						trovato = true;
						rp = dvg_prima.Rows.Count;
					}
				}
				if (!trovato)
				{
					righe++;
				}
			}

			str[0] = righe.ToString();

			str[1] = prima[tabp].TitoloTab;
			str[2] = "0";

			// The chart description comes from the first period's info at the same table index.
			str[3] = infoFormPrima.LstTab[tabp].stringaGrafici;

			// INFO: Diff%|Val_Diff|Incidenza
			str[4] = "Differenza percentuale|Differenza valori|Incidenza";

			return str;
		}

		protected override string[][] leggiIntestazioneColonne()
		{
			#region sColMax

			int sColMax = 0;
			for (int i = 0; i < prima[tabp].Grid.Columns.Count; i++)
			{
				for (int j = 0; j < seconda[tabs].Grid.Columns.Count; j++)
				{
					if (prima[tabp].Grid.Columns[i].HeaderCell.Value.ToString() ==
						seconda[tabs].Grid.Columns[j].HeaderCell.Value.ToString())
					{
						sColMax++;
						j = seconda[tabs].Grid.Columns.Count;
					}
				}
			}

			#endregion sColMax

			string[][] str = new string[2][];

			List<string> tipi = new List<string>();
			List<string> colNames = new List<string>();

			// For each prima column whose header text matches a seconda column, the cell type in
			// row rigap decides the output columns. 'f' and 'i' get five (percent change, value
			// difference, incidence, first period, second period), '%' gets three (difference,
			// first period, second period), and any other type gets one.
			for (int i = 0; i < prima[tabp].Grid.Columns.Count; i++)
			{
				for (int j = 0; j < seconda[tabs].Grid.Columns.Count; j++)
				{
					if (prima[tabp].Grid.Columns[i].HeaderCell.Value.ToString() ==
						seconda[tabs].Grid.Columns[j].HeaderCell.Value.ToString())
					{
						// tipi receives one type letter per output column, so its length equals
						// the number of slots leggiRiga fills.
						tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
						if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() != "c"
							&& ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() != "x"
							&& ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() != "%")
						{
							// Names take the form $name$[sub-heading]$[flag], with embedded line
							// breaks turned into spaces.
							colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[Differenza percentuale]$[V]");
						}
						else
						{
							colNames.Add(prima[tabp].Grid.Columns[i].Name);
						}

						#region Differenza Valori

						if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i")
						{
							tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
							colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[Differenza valori]$[N]");
						}

						#endregion Differenza Valori

						#region Incidenza

						if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i")
						{
							tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
							colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[Incidenza]$[N]");
						}

						#endregion Incidenza

						if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "%")
						{
							tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
							colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[" + infoFormPrima.Periodo + "]$[N]");
						}

						if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i"
							|| ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "%")
						{
							tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
							colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[" + infoFormSeconda.Periodo + "]$[N]");
						}

						// Only the first seconda column with the same header is used.
						j = seconda[tabs].Grid.Columns.Count;
					}
				}
			}
			privateNumPar = tipi.Count;

			str[0] = tipi.ToArray();
			str[1] = colNames.ToArray();

			#region Ricalcolo differenze valori massime/minime.

			// Clears the spread cache for the new table pair, because it is indexed by prima
			// column.
			max_val_diff = new float[prima[tabp].Grid.Columns.Count];
			for (int i = 0; i < max_val_diff.Length; i++)
			{
				max_val_diff[i] = -1;
			}

			#endregion Ricalcolo differenze valori massime/minime.

			return str;
		}

		protected override string[] leggiRiga()
		{
			int num_param = privateNumPar;
			int n = 0;
			int saltati = 0;

			DataGridView dvg_prima = prima[tabp].Grid;
			DataGridView dvg_seconda = seconda[tabs].Grid;


			bool trovato = false;


			// Step one, while prima rows remain: the row at rigap is paired with the first seconda
			// row that shares its key, or with rigas = -1 if none does. Both exits set rp to
			// Count, so the body runs once per call. Prima's last row is not emitted here; instead
			// rigap moves past the end so the next block handles what is left.
			if (rigap >= 0)
			{
				/* 
				 * INFO        Controllo se la riga attuale di lettura dalla prima matrice(pivot)
				 *    non sia una riga esistente anche nella seconda matrice.
				 *    Così accade nel caso la riga non esista nella seconda,
				 *    si ottengono in output i parametri solo della prima.
				 */
				for (int rp = rigap; rp < dvg_prima.Rows.Count; rp++)
				{
					trovato = false;
					for (int rs = 0; rs < dvg_seconda.Rows.Count; rs++)
					{
						if (dvg_prima.Rows[rp].Cells[0].Value.ToString() ==
							dvg_seconda.Rows[rs].Cells[0].Value.ToString())
						{
							rigap = rp;
							rigas = rs;
							rs = dvg_seconda.Rows.Count;
							rp = dvg_prima.Rows.Count;
							trovato = true;
						}
					}
					if (!trovato)
					{
						rigap = rp;
						rigas = -1;
						rp = dvg_prima.Rows.Count;
					}
					if (rigap == dvg_prima.Rows.Count - 1)
					{
						rigap++;
						rigas = 0;
					}
				}
			}

			// Step two, once prima is exhausted or while seconda-only rows are being emitted:
			// seconda is scanned from rigas for the next row whose key is not in prima, and that
			// row is emitted with rigap = -1. When none remain, the last rows of both grids are
			// paired as the closing row.
			if (rigap == dvg_prima.Rows.Count || rigap < 0)
			{
				if (rigap == dvg_prima.Rows.Count && rigap == -1)
				{
					rigap = dvg_prima.Rows.Count - 1;
					rigas = dvg_seconda.Rows.Count - 1;
				}
				else
				{
					if (rigap == dvg_prima.Rows.Count)
					{
						rigas = 0;
					}
					// count_rimanenti starts as the number of rows left to scan and drops once per
					// matched row. An unmatched row ends the scan early, which leaves the count
					// above zero.
					int count_rimanenti = dvg_seconda.Rows.Count - rigas;
					for (int rs = rigas; rs < dvg_seconda.Rows.Count; rs++)
					{
						trovato = false;
						for (int rp = 0; rp < dvg_prima.Rows.Count; rp++)
						{
							if (dvg_prima.Rows[rp].Cells[0].Value.ToString() ==
								dvg_seconda.Rows[rs].Cells[0].Value.ToString())
							{
								trovato = true;
								count_rimanenti--;
								rp = dvg_prima.Rows.Count;
							}
						}
						if (!trovato)
						{
							rigas = rs;
							rigap = -1;
							rs = dvg_seconda.Rows.Count;
						}
					}
					if (count_rimanenti == 0)
					{
						rigap = dvg_prima.Rows.Count - 1;
						rigas = dvg_seconda.Rows.Count - 1;
					}
				}
			}

			string[] output = new string[num_param + 1];

			// The level comes from the first cell of whichever side the row is read from.
			if (rigap < 0)
			{
				output[0] = ((int)((cellData)seconda[tabs].Grid.Rows[rigas].Cells[0].Tag).Livello).ToString();
			}
			else
			{
				output[0] = ((int)((cellData)prima[tabp].Grid.Rows[rigap].Cells[0].Tag).Livello).ToString();
			}

			//Scorro tutti i parametri di visualizzazione delle colonne della PRIMA TabellaControllo
			for (int c = 0; c < prima[tabp].Grid.Columns.Count; c++)
			{
				bool valido = true;
				int col_tabs = -1;
				cellData dataCell;
				// For a seconda-only row, the type is read from seconda at the prima column index
				// c.
				if (rigap < 0)
				{
					dataCell = (cellData)seconda[tabs].Grid.Rows[rigas].Cells[c].Tag;
				}
				else
				{
					dataCell = (cellData)prima[tabp].Grid.Rows[rigap].Cells[c].Tag;
				}
				if (dataCell.Confronto)
				{
					valido = true;
					string valprima;
					float valp;

					#region Trovo il valore di PRIMA

					if (rigap < 0)
					{
						valprima = "0";
						valp = 0;
					}
					else
					{
						valprima = prima[tabp].Grid.Rows[rigap].Cells[c].Value.ToString();
						// A dash counts as zero. Dots are stripped as thousands separators and the
						// comma becomes the current culture's decimal separator, so '1.234,50'
						// parses as 1234.5 in any culture.
						if (valprima.Trim() == "-") { valprima = "0"; }
						if (!float.TryParse(valprima.Replace(".", "").Replace(",",
							System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out valp))
						{
							valido = false;
						}
					}

					#endregion Trovo il valore di PRIMA

					#region Cerco i relativi parametri di SECONDA

					for (int cs = 0; cs < seconda[tabs].Grid.Columns.Count; cs++)
					{
						if (prima[tabp].Grid.Columns[c].HeaderCell.Value.ToString() ==
							seconda[tabs].Grid.Columns[cs].HeaderCell.Value.ToString())
						{
							col_tabs = cs;
							cs = seconda[tabs].Grid.Columns.Count;
						}
					}
					// A column with no header match in seconda gets no slot, in line with the
					// header layout; continue also skips the n++ at the end of the loop.
					if (col_tabs == -1)
					{
						continue;
					}

					string valsec;
					float vals;
					if (rigas < 0)
					{
						vals = 0;
						valsec = "0";
					}
					else
					{
						valsec = seconda[tabs].Grid.Rows[rigas].Cells[col_tabs].Value.ToString();
						if (valsec.Trim() == "-") { valsec = "0"; }
						if (!float.TryParse(valsec.Replace(".", "").Replace(",",
							System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out vals))
						{
							valido = false;
						}
					}

					#endregion Cerco i relativi parametri di SECONDA

					prima[tabp].Grid.Rows[prima[tabp].Grid.Rows.Count - 1].Cells[c].Value.ToString()
						.Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
					seconda[tabs].Grid.Rows[seconda[tabs].Grid.Rows.Count - 1].Cells[col_tabs].Value.ToString()
						.Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

					#region Calcolo le differenze assolute.

					// Spread of the differences in this column across all key-matched rows,
					// computed once per column and then cached.
					float difAssoluta = calcolaDiff2(dvg_prima, dvg_seconda, c, col_tabs);

					#endregion Calcolo le differenze assolute.

					switch (dataCell.Tipo)
					{

						case 'c':
							{
								//Sono dei nomi di riga (1°) o di colonna(2°)
								if (rigap < 0)
								{
									output[1 + n] = valsec;
								}
								else
								{
									output[1 + n] = valprima;
								}
								break;
							}
						case 'i':
						case 'f':
							{
								#region Caso Float

								// Fills five slots in header order: n+1 percent change, n+2 value
								// difference, n+3 incidence, n+4 first value, n+5 second value.
								// Each computed slot is '@', then the number, then '[first ->
								// second]'.
								if (valido)
								{
									output[5 + n] = valsec;
									output[4 + n] = valprima;

									// For the closing pair of rows, incidence is the plain percent
									// change. For other rows it is this row's difference as a
									// share of the column spread: 200 -> 250 with a spread of 150
									// gives 50/150*100 = 33.33%.
									if (rigap == dvg_prima.Rows.Count - 1 || rigas == dvg_seconda.Rows.Count - 1)
									{
										double dpercentuale = ((100 * vals) / valp) - 100f;

										// 0/0 yields NaN, which is shown as 0; a non-zero value
										// over zero yields infinity, which is shown as '-'.
										if (double.IsNaN(dpercentuale))
										{
											dpercentuale = 0;
										}

										if (double.IsInfinity(dpercentuale))
										{
											output[3 + n] = "@-[" + valprima + " -> " + valsec + "]";
										}
										else
										{
											output[3 + n] = "@" + dpercentuale.ToString("0.00") + "%[" + valprima + " -> " + valsec + "]";
										}
									}
									else
									{
										double diffpercentuale = (vals - valp) / difAssoluta * 100f;
										if (double.IsNaN(diffpercentuale))
										{
											diffpercentuale = 0;
										}
										if (double.IsInfinity(diffpercentuale))
										{
											output[3 + n] = "@-[" + valprima + " -> " + valsec + "]";
										}
										else
										{
											output[3 + n] = "@" + diffpercentuale.ToString("0.00") + "%[" + valprima + " -> " + valsec + "]";
										}
									}

									// Integers are formatted without decimals, so 200 -> 250 gives
									// '@50[200 -> 250]'.
									output[2 + n] = "@" + (vals - valp).ToString(dataCell.Tipo == 'i' ? "0" : "0.00") + "[" + valprima + " -> " + valsec + "]";

									// Percent change needs both sides; 200 -> 250 gives
									// ((100*250)/200) - 100 = 25.00%.
									if (rigap < 0 || rigas < 0)
									{
										output[1 + n] = "@-[" + valprima + " -> " + valsec + "]";
									}
									else
									{
										double dpercentuale = ((100 * vals) / valp) - 100f;
										if (double.IsNaN(dpercentuale))
										{
											dpercentuale = 0;
										}

										if (double.IsInfinity(dpercentuale))
										{
											output[1 + n] = "@-[" + valprima + " -> " + valsec + "]";
										}
										else
										{
											output[1 + n] = "@" + dpercentuale.ToString("0.00") + "%[" + valprima + " -> " + valsec + "]";
										}
									}
									// n advances by four here and by one more after the switch,
									// five slots in total.
									n += 4;
									break;
								}
								else
								{
									// An unparsable value fills all five slots with a dash and
									// counts as skipped.
									output[1 + n] = "@-[" + valprima + " -> " + valsec + "]";
									output[2 + n] = "@-[" + valprima + " -> " + valsec + "]";
									output[3 + n] = "@-[" + valprima + " -> " + valsec + "]";
									output[4 + n] = "@-[" + valprima + " -> " + valsec + "]";
									output[5 + n] = "@-[" + valprima + " -> " + valsec + "]";
									n += 4;
									saltati++;
									break;
								}

								#endregion Caso Float
							}
						// Percentage cells get three slots: n+1 the difference in points, n+2 the
						// first value, n+3 the second value. For example, '12%' -> '15%' gives
						// 3.00 in the current culture's format.
						case '%':
							{
								#region Caso Percentuale

								output[3 + n] = valsec;
								output[2 + n] = valprima;

								try
								{
									if (valprima != "-" && valsec != "-")
									{
										output[1 + n] = "@" + (Convert.ToSingle(valsec.Replace("%", "")) - Convert.ToSingle(valprima.Replace("%", ""))).ToString("0.00") + "[" + valprima + " -> " + valsec + "]";
									}
									else
									{
										output[1 + n] = "@-[" + valprima + " -> " + valsec + "]";
										saltati++;
									}
								}
								catch
								{
									output[1 + n] = "@-[" + valprima + " -> " + valsec + "]";
									saltati++;
								}
								n += 2;
								break;

								#endregion Caso Percentuale
							}
						default:
							{
								if (rigap < 0)
								{
									output[1 + n] = valsec;
								}
								else
								{
									output[1 + n] = valprima;
								}
								break;
							}
					}
				}
				else
				{
					// A column not flagged for comparison gets one placeholder slot and counts as
					// skipped.
					output[1 + n] = " - ";
					saltati++;
				}
				n++;
			}
			// Advances whichever cursor the row was read from, so the next call searches onward
			// from there.
			if (rigap < 0)
			{
				rigas++;
			}
			else
			{
				rigap++;
			}

			// When the skipped count equals output.Length - 4, an empty array is returned in place
			// of the row.
			if (saltati == output.Length - 4)
			{
				return new string[0];
			}

			return output;
		}

		/// <summary>
		/// Computes max minus min of (second minus first) for one prima column, using rows whose
		/// keys match and whose two cells both parse; each prima row pairs only with its first key
		/// match. The maximum starts at 0, so differences of -10 and -30 give 0 - (-30) = 30, while
		/// 5 and 20 give 15. With no parsable pairs the spread is 0, which makes incidence a dash
		/// or 0.
		/// </summary>
		private float calcolaDiff2(DataGridView p, DataGridView s, int col_tabp, int col_tabs)
		{
			if (max_val_diff[col_tabp] < 0)
			{
				List<float> diffs = new List<float>();

				for (int rp = 0; rp < p.Rows.Count; rp++)
				{
					for (int rs = 0; rs < s.Rows.Count; rs++)
					{
						if (p.Rows[rp].Cells[0].Value.ToString() ==
							s.Rows[rs].Cells[0].Value.ToString())
						{
							float valp;
							float vals;
							if (float.TryParse(p.Rows[rp].Cells[col_tabp].Value.ToString().Replace(".", "").Replace(",",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out valp)
								&& float.TryParse(s.Rows[rs].Cells[col_tabs].Value.ToString().Replace(".", "").Replace(",",
								System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out vals))
							{
								diffs.Add(vals - valp);
							}

							rs = s.Rows.Count;
						}
					}
				}

				float max_tmp = 0;
				foreach (float d in diffs)
				{
					if (d > max_tmp)
					{
						max_tmp = d;
					}
				}

				float min_tmp = max_tmp;

				foreach (float d in diffs)
				{
					if (d < min_tmp)
					{
						min_tmp = d;
					}
				}

				max_val_diff[col_tabp] = max_tmp - min_tmp;
			}

			return max_val_diff[col_tabp];
		}

		/// <summary>
		/// Evento al click per il pulsante della visualizzazione del grafico.
		/// </summary>
		protected override void visualizzaGrafico()
		{
			try
			{
				frmNuovoGraficoConfrontoDelegate frmNuovoGraficoDel = new frmNuovoGraficoConfrontoDelegate(fm.nuovoGraficoConfronto);

				// The selected tab's title picks the table pair. The first match in each set is
				// used, and index 0 is used if the title is not found.
				string titoloTab = TbcMain.SelectedTab.Text;
				int idxSp = 0;
				int idxSs = 0;
				for (int i = 0; i < prima.Count; i++)
				{
					if (prima[i].TitoloTab == titoloTab)
					{
						idxSp = i;
						break;
					}
				}
				for (int j = 0; j < seconda.Count; j++)
				{
					if (seconda[j].TitoloTab == titoloTab)
					{
						idxSs = j;
						break;
					}
				}

				// Invoke runs the chart creation on fm's thread, passing both grids and the
				// FormInfo each period builds for this tab title.
				fm.Invoke(frmNuovoGraficoDel, prima[idxSp].Grid, seconda[idxSs].Grid,
					infoFormPrima.GenSingoloFormInfo(titoloTab), infoFormSeconda.GenSingoloFormInfo(titoloTab), lstButtonSubStr);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Impossibile aprire il grafico del confronto." + "\n\n" + "Descrizione: " + exc.Message,
					"Errore", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		#endregion Override
	}
}
