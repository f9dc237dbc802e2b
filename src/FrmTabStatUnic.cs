/*
 * Shows the statistics of the data source as one grid per group key, where the sub-tables of a
 * group sit side by side as column blocks and a row of buttons chooses which block is visible.
 * visualizzaTabellaV2 reads tabs, headers and rows, builds the columns and the shared rows, then
 * adds the rows to each grid, places the grid in pnlMain and creates the buttons in pnl_lst_btn.
 * b_Click then swaps the visible grid and columns, and FrmTabStatUnic_ResizeEnd wraps the buttons
 * into rows. Cells of type g and m are drawn into bitmaps as a small line chart and a barcode. The
 * highlighted button names the sub-table that printing, charting and search use through currentDg,
 * while the CSV export walks every grid in infoForm.dg_hash.
 */
using DSBarCode;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZENTEFEN;
using static ZENTEFEN.GesData;
using ZENTEFEN.WIN;
namespace LordeLor
{
	/// <summary>
	/// Keeps the loading, printing and export flow of FrmTabStat but hides its tab control and uses
	/// grouped grids with selection buttons instead.
	/// </summary>
	public class FrmTabStatUnic : FrmTabStat
	{
		/// <summary>
		/// Created by the first group that has rows, 100 px high to match riduzioneIniziale, and
		/// added to the form once; it holds every button of list_chk_tab.
		/// </summary>
		private Panel pnl_lst_btn;
		private IContainer components;
		/// <summary>
		/// Extra height taken from pnlMain on the first layout only, equal to the starting height
		/// of pnl_lst_btn; it is set to 0 afterwards, so later resizes adjust pnlMain only by the
		/// change in button rows.
		/// </summary>
		private int riduzioneIniziale = 100;
		/// <summary>
		/// One button per TabInfo whose group has rows, in LstTabInfo order; all share one width,
		/// which the row layout relies on, and the highlighted one is the current sub-table.
		/// </summary>
		private List<Button> list_chk_tab = new List<Button>();
		/// <summary>
		/// The base constructor runs first; the resize handler lays out buttons only once
		/// visualizzaTabellaV2 has created them.
		/// </summary>
		public FrmTabStatUnic(win_zentefen conn, FormMain fm, zentefen.TipoProgressione progressione, string idConfronto, string idData, periodi periodo, string paramQuery, string stringQuery) : base(conn, fm, progressione, idConfronto, idData, periodo, paramQuery, stringQuery)
		{
			this.progressione = progressione;
			this.InitializeComponent();
			this.combo_tooltip_sum.Visible = false;
			base.ResizeEnd += new System.EventHandler(this.FrmTabStatUnic_ResizeEnd);
		}
		/// <summary>
		/// Places the buttons left to right and starts a new row when the running width passes the
		/// panel width, then sizes the panel to the rows used and moves pnlMain below it. Example:
		/// with a panel 300 px wide and buttons 110 px wide, the first two sit at x 0 and 110, and
		/// the third would reach 330, so it starts row 1 at x 0. With no buttons, reading
		/// list_chk_tab[0] throws and the catch only writes to the console, so nothing moves.
		/// </summary>
		private void FrmTabStatUnic_ResizeEnd(object sender, System.EventArgs e)
		{
            try
            {
                // riga and colonna are the place of the button in the rows of buttons.
                int larghezzaRiga = 0;
                int altezzaPulsanti = 0;
                int riga = 0;
                int colonna = 0;
                for (int i = 0; i < this.list_chk_tab.Count; i++)
                {
                    larghezzaRiga = larghezzaRiga + this.list_chk_tab[i].Width;
                    if (larghezzaRiga > this.pnl_lst_btn.Width)
                    {
                        larghezzaRiga = this.list_chk_tab[i].Width;
                        colonna = 0;
                        riga++;
                    }
                    // x comes from the column count times this button's width, so it is exact only
                    // because every button has the same width.
                    this.list_chk_tab[i].Location = new Point(colonna * this.list_chk_tab[i].Width, riga * this.list_chk_tab[i].Height);
                    colonna++;
                }
                // All rows are taken to be as high as the first button.
                altezzaPulsanti = (riga + 1) * this.list_chk_tab[0].Height;
                int altezzaPrecedente = this.pnl_lst_btn.Height;
                this.pnl_lst_btn.Height = altezzaPulsanti;
                this.pnlMain.Location = new Point(this.pnlMain.Location.X, altezzaPulsanti + 30);
                // The grid shrinks or grows by the height the panel lost or gained. Example on the
                // first call with one row of 23 px buttons: 100 - 23 - 100 = -23, so pnlMain loses
                // 23 px while it moves down to y 53.
                this.pnlMain.Height += altezzaPrecedente - altezzaPulsanti - this.riduzioneIniziale;
                this.riduzioneIniziale = 0;
            }
            catch
            {
                Console.WriteLine("Catch in resize");
            }
		}
		/// <summary>
		/// Reads the tab headers, column headers and rows from the data source in a fixed order and
		/// builds one grid per group key (inf_gen_tab[5]). Every sub-table in a group adds its columns
		/// to the same grid, and row m of each sub-table adds its cells to the same
		/// DataGridViewRow. The rows are added to the grids only after all tabs are read.
		/// </summary>
		public override void visualizzaTabellaV2()
		{
			// Greedy: it matches from the first '[' to the last ']', so "a[b]c[d]" yields
			// "[b]c[d]".
			Regex regex = new Regex("\\[.*\\]");
			// Matches from the first "$[" to the last ']', which is the group and visibility part
			// at the end of a column name.
			Regex regexGruppo = new Regex("\\$\\[.*\\]");
			// These styles are shared by many cells, so a cell that needs its own font or colour
			// gets a new or copied style instead of changing them.
			DataGridViewCellStyle stNormale = new DataGridViewCellStyle();
			stNormale.Font = new System.Drawing.Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
			stNormale.Padding = new Padding(4, 0, 4, 0);
			DataGridViewCellStyle stTotale = new DataGridViewCellStyle();
			stTotale.Font = new System.Drawing.Font("Arial", 10f, FontStyle.Bold, GraphicsUnit.Point, 0);
			stTotale.Padding = new Padding(4, 0, 4, 0);
			DataGridViewCellStyle stIntTotale = new DataGridViewCellStyle();
			stIntTotale.Font = new System.Drawing.Font("Arial", 10f, FontStyle.Bold, GraphicsUnit.Point, 0);
			stIntTotale.Padding = new Padding(0, 4, 0, 4);
			DataGridViewCellStyle stLinkIntTotale = new DataGridViewCellStyle(stTotale);
			stLinkIntTotale.Font = new System.Drawing.Font(stNormale.Font, FontStyle.Bold | FontStyle.Underline);
			stLinkIntTotale.Padding = new Padding(0, 4, 0, 4);
			DataGridViewCellStyle stIntestazione = new DataGridViewCellStyle(stNormale);
			stIntestazione.BackColor = this.fm.Uc.SfondoPrimaColonna.Colore;
			stIntestazione.Padding = new Padding(0, 4, 0, 4);
			DataGridViewCellStyle stLinkIntestazione = new DataGridViewCellStyle(stIntestazione);
			stLinkIntestazione.ForeColor = Color.Blue;
			stLinkIntestazione.Font = new System.Drawing.Font(stNormale.Font, FontStyle.Underline);
			DataGridViewCellStyle stChar = new DataGridViewCellStyle();
			stChar.Alignment = DataGridViewContentAlignment.MiddleLeft;
			DataGridViewCellStyle stNum = new DataGridViewCellStyle();
			stNum.Alignment = DataGridViewContentAlignment.MiddleRight;
			DataGridViewCellStyle stRosso = new DataGridViewCellStyle(stNum);
			stRosso.ForeColor = Color.Red;
			DataGridViewCellStyle stLink = new DataGridViewCellStyle();
			stLink.ForeColor = Color.Blue;
			stLink.Font = new System.Drawing.Font(stNormale.Font, FontStyle.Underline);
			// Takes a copy while the style is still plain underline. The next line makes
			// stLink bold, so the two end up different.
			DataGridViewCellStyle stLink1 = new DataGridViewCellStyle(stLink);
			stLink.Font = new System.Drawing.Font(stNormale.Font, FontStyle.Bold | FontStyle.Underline);
			// Rows per group key, indexed by row position: row m of every sub-table in a group
			// fills the same DataGridViewRow, so those sub-tables are expected to list their rows
			// in the same order.
			Dictionary<string, List<DataGridViewRow>> righePerGruppo = new Dictionary<string, List<DataGridViewRow>>();
			// Grid column index where the current sub-table's columns start; chart columns and the
			// column lists for the buttons are shifted by it. It is reset only when a new grid is
			// created.
			int primaColonna = 0;
			// Becomes true once any group has rows; if it stays false, the form shows a message
			// and closes.
			bool datiPresenti = false;
			// inf_gen_tabs[0] = number of tabs, [1..2] = form setup, [3] = button list. If that
			// list contains "Grafico", charts are disabled for every tab.
			string[] inf_gen_tabs = this.leggiTabsHeader();
			this.impostaPulsanti(inf_gen_tabs[3]);
			this.setupForm(inf_gen_tabs[1], inf_gen_tabs[2]);
			this.numTabs = Convert.ToInt32(inf_gen_tabs[0]);
			// With zero tabs no grid is built, lblInfo reports it and the no-data message below
			// follows.
			if (this.numTabs != 0)
			{
				for (int i = 0; i < this.numTabs; i++)
				{
					// Called once per tab, before the tab header is read, and only when
					// progression is by rows.
					if (this.progressione == zentefen.TipoProgressione.righe)
					{
						this.visualizzaProgressione();
					}
					// Tab header fields as used here: [0] row count, [1] title, [2] "1" when
					// comparison is active, [3] chart spec, [4] optional '|'-separated order
					// buttons, [5] group key.
					string[] inf_gen_tab = this.leggiTabHeader();
					string titolo = inf_gen_tab[1];
					int righe = Convert.ToInt32(inf_gen_tab[0]);
					Hashtable pulsantiColonne = new Hashtable();
					List<string> ordinePulsantiColonne = new List<string>();
					Hashtable pulsantiSubColonne = new Hashtable();
					string[] pulsantiOrdine = null;
					if (inf_gen_tab.Length >= 5 && inf_gen_tab[4] != "")
					{
						pulsantiOrdine = inf_gen_tab[4].Split(new char[]
						{
							'|'
						});
					}
					this.lblProgress.Text = titolo;
					if (!this.infoForm.dg_hash.ContainsKey(inf_gen_tab[5]))
					{
						// The first sub-table with this group key creates the grid. Later ones
						// reuse it and continue at offset primaColonna.
						Tabella tabella = this.LTabelle.Add(new Tabella(), FrmGetPer.DataSelez);
						tabella.TitoloTab = "";
						this.currentDg = tabella.Grid;
						this.currentDg.SelectionChanged += new EventHandler(this.grid_SelectionChanged);
						this.currentDg.CellMouseEnter += new DataGridViewCellEventHandler(this.grid_CellMouseEnter);
						this.currentDg.CellMouseLeave += new DataGridViewCellEventHandler(this.grid_CellMouseLeave);
						this.currentDg.CellClick += new DataGridViewCellEventHandler(this.grid_CellClick);
						this.infoForm.dg_hash[inf_gen_tab[5]] = tabella.Grid;
						righePerGruppo[inf_gen_tab[5]] = new List<DataGridViewRow>();
						primaColonna = 0;
					}
					else
					{
						this.currentDg = this.infoForm.dg_hash[inf_gen_tab[5]];
					}
					// The grid's Tag is set by the first sub-table seen while column sorting is
					// on; later sub-tables leave it as it is.
					if (this.ordinamento_colonne && this.currentDg.Tag == null)
					{
						this.currentDg.Tag = true;
					}
					TabInfo tabInfo = new TabInfo(titolo);
					// Every tab gets a TabInfo, and so a button when its group has rows, even if
					// the tab itself has no rows; only tabs with rows also go into LstTab.
					this.infoForm.LstTabInfo.Add(tabInfo);
					tabInfo.tab_appartenenza = inf_gen_tab[5];
					tabInfo.ConfrontoAttivo = (inf_gen_tab[2] == "1");
					tabInfo.stringaGrafici = inf_gen_tab[3];
					if (inf_gen_tabs[3].Contains("Grafico"))
					{
						tabInfo.GraficoDisabilitato = true;
					}
					// The chart spec is name:column pairs separated by '|'. Example: "A:3|B:5"
					// with primaColonna 12 gives GraphInfo("A", 15) and GraphInfo("B", 17). The
					// parts must come in pairs, or j + 1 runs past the end.
					if (inf_gen_tab[3].Length > 0)
					{
						string[] colsGrafici = inf_gen_tab[3].Split(new char[]
						{
							':',
							'|'
						});
						for (int j = 0; j < colsGrafici.Length; j += 2)
						{
							tabInfo.lstGraph.Add(new GraphInfo(colsGrafici[j], Convert.ToInt32(colsGrafici[j + 1]) + primaColonna));
						}
					}
					this.panelTabs.BackColor = this.fm.Uc.SfondoFinestra.Colore;
					this.currentDg.TabIndex = i;
					this.currentDg.BackgroundColor = this.fm.Uc.SfondoParteBiancaTabella.Colore;
					// A tab with no rows adds no columns and leaves primaColonna unchanged.
					if (righe != 0)
					{
						// intestazione[0] holds the column types and intestazione[1] the names.
						// When the first type is not "x", a hidden "x" column named "descrizione"
						// is put in front. Example: types [c, i] and names [Prodotto, Qta] become
						// types [x, c, i] and names [descrizione, Prodotto, Qta].
						string[][] intestazione = this.leggiIntestazioneColonne();
						string[][] dati;
						if (intestazione[0][0] == "x")
						{
							dati = intestazione;
						}
						else
						{
							dati = new string[2][];
							dati[0] = new string[intestazione[0].Length + 1];
							dati[1] = new string[intestazione[0].Length + 1];
							dati[0][0] = "x";
							dati[1][0] = "descrizione";
							for (int k = 1; k < intestazione[0].Length + 1; k++)
							{
								dati[0][k] = intestazione[0][k - 1];
								dati[1][k] = intestazione[1][k - 1];
							}
						}
						// Column 0 is added hidden. Column 1 is not added at all, because its
						// values go into the row headers, so its name becomes the top-left header.
						// Each sub-table thus adds dati[0].Length - 1 columns plus REORDER, which
						// is the dati[0].Length added to primaColonna.
						for (int l = 0; l < dati[0].Length; l++)
						{
							DataGridViewColumn col = new DataGridViewTextBoxColumn();
							string nome = "";
							bool ordinabile = true;
							if (l == 0)
							{
								col.Visible = false;
							}
							if (l == 1)
							{
								this.currentDg.TopLeftHeaderCell.Value = dati[1][l];
							}
							else
							{
								// A name ending in "|x" loses the suffix, and its column cannot be
								// sorted.
								if (dati[1][l].EndsWith("|x"))
								{
									nome = dati[1][l].Remove(dati[1][l].Length - 2, 2);
									ordinabile = false;
								}
								else
								{
									nome = dati[1][l];
								}
								// Grouped name format: "$title[sub]$[group]$[V]", where [sub] is
								// optional and any visibility other than V hides the column.
								// Example: "$Vendite$[Mese]$[V]" gives title Vendite, group Mese,
								// a visible column and the column name "Vendite\n[Mese]". The
								// group part needs both bracket parts, otherwise parti[1] is out
								// of range.
								if (nome.StartsWith("$"))
								{
									Match match = regexGruppo.Match(nome);
									if (match.Success)
									{
										string titoloCol = nome.Remove(match.Index).TrimStart(new char[]
										{
											'$'
										});
										Match matchSub = regex.Match(titoloCol);
										if (matchSub.Success)
										{
											string nomeSub = matchSub.Groups[0].Value.Replace("[", "").Replace("]", "");
											// Each sub-name collects the indexes primaColonna + l
											// of the columns that carry it.
											if (pulsantiSubColonne[nomeSub] == null)
											{
												pulsantiSubColonne[nomeSub] = new List<int>();
											}
											((List<int>)pulsantiSubColonne[nomeSub]).Add(primaColonna + l);
										}
										string[] parti = match.Groups[0].Value.Split(new string[]
										{
											"]$["
										}, StringSplitOptions.None);
										string gruppo = parti[0].Replace("$[", "").Replace("]", "");
										string visibilita = parti[1].Replace("$[", "").Replace("]", "");
										if (pulsantiColonne[gruppo] == null)
										{
											pulsantiColonne[gruppo] = new List<int>();
											// ordinePulsantiColonne keeps the order in which the groups first
											// appear, because a Hashtable does not keep order.
											ordinePulsantiColonne.Add(gruppo);
										}
										((List<int>)pulsantiColonne[gruppo]).Add(primaColonna + l);
										col.Name = titoloCol + "\n[" + gruppo + "]";
										if (visibilita != "V")
										{
											col.Visible = false;
										}
									}
								}
								else
								{
									col.Name = nome;
								}
								// "REORDER" is also the name given to this form's ordering
								// columns, so a source column with that name is hidden too.
								if (col.Name == "REORDER")
								{
									col.Visible = false;
								}
								if (dati[0][l] == "x")
								{
									col.Visible = false;
								}
								string tipo = dati[0][l];
								if (tipo == "c")
								{
									col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
								}
								else
								{
									col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
								}
								// Chart columns (g) and columns marked "|x" are never sortable;
								// the others sort programmatically only when column sorting is on.
								if (this.ordinamento_colonne && dati[0][l] != "g" && ordinabile)
								{
									col.SortMode = DataGridViewColumnSortMode.Programmatic;
								}
								else
								{
									col.SortMode = DataGridViewColumnSortMode.NotSortable;
								}
								col.HeaderCell.ContextMenuStrip = this.generaColMenu(col);
								// ColInfo keeps the visibility decided above while the column
								// itself starts hidden. b_click_col later shows the column only if
								// this flag is set and its TitoloTab equals the chosen sub-table's
								// title.
								ColInfo colInfo = new ColInfo();
								colInfo.TitoloTab = tabInfo.TitoloTab;
								colInfo.visibile = col.Visible;
								col.Tag = colInfo;
								col.Visible = false;
								col.FillWeight = 1f;
								this.currentDg.Columns.Add(col);
							}
						}
						primaColonna += dati[0].Length;
						tabInfo.PulsantiSubColonne = pulsantiSubColonne;
						tabInfo.PulsantiColonne = pulsantiColonne;
						tabInfo.OrdinePulsantiColonne = ordinePulsantiColonne;
						tabInfo.PulsantiOrdine = pulsantiOrdine;
						this.infoForm.LstTab.Add(tabInfo);
						// One ordering column per sub-table, holding each row's read position m.
						// It has no Tag, so b_click_col never shows it and the CSV export skips
						// it.
						DataGridViewColumn colOrdine = new DataGridViewTextBoxColumn();
						colOrdine.Name = "REORDER";
						colOrdine.HeaderCell.Style.BackColor = this.fm.Uc.SfondoPrimaRigaTabella.Colore;
						if (this.ordinamento_colonne)
						{
							colOrdine.SortMode = DataGridViewColumnSortMode.Automatic;
						}
						else
						{
							colOrdine.SortMode = DataGridViewColumnSortMode.Programmatic;
						}
						colOrdine.Visible = false;
						this.currentDg.Columns.Add(colOrdine);
						// progressBar1.Value goes up to righe - 1, and Maximum is kept at least 1.
						if (righe > 1)
						{
							this.progressBar1.Maximum = righe - 1;
						}
						else
						{
							this.progressBar1.Maximum = 1;
						}
						int numID = 0;
						bool rigaTotale = false;
						for (int m = 0; m < righe; m++)
						{
							// numID goes up on the row after each level-0 row. NumID therefore
							// groups a level-0 row with the rows that follow it until the next
							// one.
							if (rigaTotale)
							{
								numID++;
							}
							rigaTotale = false;
							// A record is the level followed by one value per dati column; an
							// empty record is skipped.
							string[] recordLetto = this.leggiRiga();
							if (recordLetto.Length != 0)
							{
								string[] record;
								// When the record lacks the hidden "x" column, its first value is
								// repeated to fill that column, so that record[k] pairs with
								// dati[0][k - 1]. Example: ["1", "Roma", "5"] becomes ["1",
								// "Roma", "Roma", "5"].
								if (recordLetto.Length - 1 != dati[0].Length)
								{
									string[] recordEsteso = new string[recordLetto.Length + 1];
									recordEsteso[1] = recordLetto[1];
									recordEsteso[0] = recordLetto[0];
									for (int n = 2; n < recordLetto.Length + 1; n++)
									{
										recordEsteso[n] = recordLetto[n - 1];
									}
									record = recordEsteso;
								}
								else
								{
									record = recordLetto;
								}
								this.progressBar1.Visible = true;
								this.progressBar1.Value = m;
								// Lets the form repaint and the progress bar move during a long
								// read.
								Application.DoEvents();
								// The first sub-table of a group creates row m, and later
								// sub-tables append their cells to it.
								if (m >= righePerGruppo[tabInfo.tab_appartenenza].Count)
								{
									righePerGruppo[tabInfo.tab_appartenenza].Add(new DataGridViewRow());
								}
								int livello = Convert.ToInt32(record[0]);
								// There is one slot per record value plus a last one. Slot k - 1
								// takes value k and the last slot becomes the REORDER cell, since
								// record[0] is the level and gives no cell.
								DataGridViewCell[] celle = new DataGridViewCell[record.Length];
								float[] pesi = new float[record.Length];
								// record[0] is the row level. Level 0 rows are bold totals.
								if (livello == 0)
								{
									righePerGruppo[tabInfo.tab_appartenenza][m].DefaultCellStyle = stTotale;
									if (record[2] != "")
									{
										righePerGruppo[tabInfo.tab_appartenenza][m].HeaderCell.Style = stIntTotale;
									}
									rigaTotale = true;
								}
								else
								{
									if (record[2] != "")
									{
										righePerGruppo[tabInfo.tab_appartenenza][m].HeaderCell.Style = stIntestazione;
									}
									righePerGruppo[tabInfo.tab_appartenenza][m].DefaultCellStyle = stNormale;
								}
								// The row Tag keeps the level.
								righePerGruppo[tabInfo.tab_appartenenza][m].Tag = livello;
								for (int k = 1; k <= record.Length - 1; k++)
								{
									string[] rgb = null;
									// A trailing "|RGB(r,g,b)" sets the cell background and is
									// removed from the value. Example: "12|RGB(255,0,0)" leaves
									// "12" and a red background, which is applied to a copy of the
									// cell style at the end of this loop.
									if (record[k].Contains("|RGB("))
									{
										rgb = record[k].Substring(record[k].IndexOf("|RGB(")).Replace("|RGB(", "").Replace(")", "").Split(new char[]
										{
											','
										});
										record[k] = record[k].Split(new string[]
										{
											"|RGB"
										}, StringSplitOptions.None)[0];
									}
									// Value 2 is the row's description and lives in the row header
									// cell. For a later sub-table of the group that header already
									// has a value, so the text and cellData from the first
									// sub-table are kept.
									if (k == 2)
									{
										celle[k - 1] = righePerGruppo[tabInfo.tab_appartenenza][m].HeaderCell;
									}
									else
									{
										string tipo = dati[0][k - 1];
										// Chart (g) and barcode (m) values become image cells when
										// they are not empty; empty ones stay text cells so they
										// can show text instead.
										if (tipo == "g" || tipo == "t" || tipo == "m")
										{
											// A trend cell shows an arrow even when empty (yellow).
											if (record[k] != "" || tipo == "t")
											{
												celle[k - 1] = new DataGridViewImageCell();
											}
											else
											{
												celle[k - 1] = new DataGridViewTextBoxCell();
											}
										}
										else
										{
											celle[k - 1] = new DataGridViewTextBoxCell();
										}
									}
									cellData cd = new cellData(livello, dati[0][k - 1]);
									cd.NumID = numID;
									// A cell that already has a value is the shared header cell,
									// whose existing cellData is reused.
									if (celle[k - 1].Value == null)
									{
										celle[k - 1].Tag = cd;
									}
									else
									{
										cd = (cellData)celle[k - 1].Tag;
									}
									// The raw chart or barcode text is kept because the cell value
									// becomes a bitmap; the CSV export writes it for m cells.
									if (dati[0][k - 1] == "g" || dati[0][k - 1] == "m")
									{
										cd.dati_graf = record[k];
									}
									// Link format: "$query$param...$text", with '$', '|' or '#' as
									// separators, where a [tooltip] may follow the last parameter.
									// Example: "$Q1$A$B[Vedi]$Testo" gives query Q1, parameters A
									// and B, tooltip Vedi and text Testo. With fewer than three
									// parts the value stays as it is, '$' included.
									if (record[k].StartsWith("$") && celle[k - 1].Value == null)
									{
										string[] parti = record[k].Substring(1).Split(new char[]
										{
											'$',
											'|',
											'#'
										});
										if (parti.Length > 2)
										{
											cd.isLink = true;
											cd.linkParam = new string[parti.Length - 2];
											cd.linkQuery = parti[0];
											Match matchTip = regex.Match(parti[parti.Length - 2]);
											if (matchTip.Success)
											{
												celle[k - 1].ToolTipText = matchTip.Groups[0].Value.Replace("[", "").Replace("]", "");
												parti[parti.Length - 2] = parti[parti.Length - 2].Replace(matchTip.Groups[0].Value, "");
											}
											int iParte = 1;
											while (iParte < parti.Length - 1)
											{
												cd.linkParam[iParte - 1] = parti[iParte];
												iParte++;
											}
											record[k] = parti[iParte];
										}
									}
									// Format "@text[tooltip]@[weight]", with '@', '|' or '#' as
									// separators. The weight is parsed with the current culture
									// and scales the font of numeric cells below; without it, pesi
									// stays 0.
									if (record[k].StartsWith("@") && celle[k - 1].Value == null)
									{
										string[] parti = record[k].Substring(1).Split(new char[]
										{
											'@',
											'|',
											'#'
										});
										Match match = regex.Match(parti[0]);
										if (match.Success)
										{
											celle[k - 1].ToolTipText = match.Groups[0].Value.Replace("[", "").Replace("]", "");
											parti[0] = parti[0].Replace(match.Groups[0].Value, "");
										}
										record[k] = parti[0];
										if (parti.Length > 1)
										{
											match = regex.Match(parti[1]);
											if (match.Success)
											{
												pesi[k - 1] = Convert.ToSingle(match.Groups[0].Value.Replace("[", "").Replace("]", ""));
											}
										}
									}
									string tipoCella = dati[0][k - 1];
									// Type codes: x and c are text, i and f numbers, %
									// percentages, t trend images, g a line chart and m a barcode;
									// any other type shows the value as it is. cd.valore_f keeps
									// the parsed number for numeric types and 0 for the others.
									switch (tipoCella)
									{
									case "x":
									case "c":
										// Set only when empty, so the shared header cell keeps the
										// first sub-table's text.
										if (celle[k - 1].Value == null)
										{
											celle[k - 1].Value = record[k];
										}
										if (k != 2)
										{
											celle[k - 1].Style = stChar;
										}
										cd.valore_f = 0f;
										break;
									case "i":
									case "f":
									{
										float valore = 0f;
										celle[k - 1].Value = record[k];
										celle[k - 1].Style = stNum;
										// Negative values turn red; '%' is removed before parsing.
										if (float.TryParse(celle[k - 1].Value.ToString().Replace("%", ""), out valore) && valore < 0f)
										{
											celle[k - 1].Style = stRosso;
										}
										// Weighted cells get a font of 10 * weight * righe points,
										// kept between 5 and 30. Example: weight 0.1 with 20 rows
										// gives 20 pt, while with 50 rows the 50 is capped to 30.
										// The last row gets a fixed 15 pt instead.
										if (pesi[k - 1] != 0f)
										{
											if (m != righe - 1)
											{
												celle[k - 1].Style = new DataGridViewCellStyle();
												float dimFont = 10f * pesi[k - 1] * righe;
												celle[k - 1].Style.Font = new System.Drawing.Font("Arial", (dimFont > 30f) ? 30f : ((dimFont < 5f) ? 5f : dimFont), FontStyle.Regular, GraphicsUnit.Point, 0);
											}
											else
											{
												// A copy, so that the shared numeric style keeps its font.
												celle[k - 1].Style = new DataGridViewCellStyle(celle[k - 1].Style);
												celle[k - 1].Style.Font = new System.Drawing.Font("Arial", 15f, FontStyle.Regular, GraphicsUnit.Point, 0);
											}
											if (float.TryParse(celle[k - 1].Value.ToString().Replace("%", ""), out valore) && valore < 0f)
											{
												celle[k - 1].Style.ForeColor = Color.Red;
											}
										}
										cd.valore_f = valore;
										break;
									}
									case "%":
									{
										string testo = record[k];
										float valore = 0f;
										float valoreTesto;
										// Appends '%' only when the text parses as a number, so
										// "12" shows "12%" and other text stays as it is.
										celle[k - 1].Value = testo + (float.TryParse(testo, out valoreTesto) ? "%" : "");
										celle[k - 1].Style = stNum;
										if (float.TryParse(celle[k - 1].Value.ToString().Replace("%", ""), out valore) && valore < 0f)
										{
											celle[k - 1].Style = stRosso;
										}
										// Uses the same weighted font as numbers, but the last row
										// keeps the plain numeric style.
										if (pesi[k - 1] != 0f && m != righe - 1)
										{
											celle[k - 1].Style = new DataGridViewCellStyle();
											float dimFont = 10f * pesi[k - 1] * righe;
											celle[k - 1].Style.Font = new System.Drawing.Font("Arial", (dimFont > 30f) ? 30f : ((dimFont < 5f) ? 5f : dimFont), FontStyle.Regular, GraphicsUnit.Point, 0);
											if (float.TryParse(celle[k - 1].Value.ToString().Replace("%", ""), out valore) && valore < 0f)
											{
												celle[k - 1].Style.ForeColor = Color.Red;
											}
										}
										cd.valore_f = valore;
										break;
									}
									case "t":
										celle[k - 1].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
										// "1" shows fverde, "-1" shows frossa, and anything else,
										// empty included, shows fgiallo.
										string tendenza = record[k].Trim();
										if (tendenza == "1")
										{
											celle[k - 1].Value = global::LordeLor.Properties.Resources.fverde;
										}
										else if (tendenza == "-1")
										{
											celle[k - 1].Value = global::LordeLor.Properties.Resources.frossa;
										}
										else
										{
											celle[k - 1].Value = global::LordeLor.Properties.Resources.fgiallo;
										}
										cd.valore_f = 0f;
										break;
									case "g":
										// An empty chart value is a text cell showing "n.d.".
										if (record[k] == "")
										{
											celle[k - 1].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
											celle[k - 1].Value = "n.d.";
											break;
										}
										FrmTabStatUnic.stampa_grafico_cella(record, celle, k, cd);
										break;
									case "m":
										if (record[k] == "")
										{
											celle[k - 1].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
											celle[k - 1].Value = "";
											break;
										}
										FrmTabStatUnic.stampa_minsan_cella(record, celle, k, cd);
										break;
									default:
										celle[k - 1].Value = record[k];
										cd.valore_f = 0f;
										break;
									}
									// Link styles replace the style chosen above. The description
									// cell uses the header link styles by level, level 1 cells get
									// the plain underlined stLink1 and other levels the bold
									// stLink.
									if (cd.isLink && record[k] != "")
									{
										if (k == 2)
										{
											if (livello == 0)
											{
												celle[k - 1].Style = stLinkIntTotale;
											}
											else
											{
												celle[k - 1].Style = stLinkIntestazione;
											}
										}
										else if (livello == 1)
										{
											celle[k - 1].Style = stLink1;
										}
										else
										{
											celle[k - 1].Style = stLink;
										}
									}
									if (rgb != null)
									{
										// A copy, so the background does not change a style shared
										// with other cells.
										DataGridViewCellStyle stSfondo = new DataGridViewCellStyle(celle[k - 1].Style);
										stSfondo.BackColor = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
										celle[k - 1].Style = stSfondo;
									}
								}
								// The ordering cell stores m both as text and in valore_f.
								cellData cdOrdine = new cellData(LivelloTabEnum.x, 'f');
								cdOrdine.valore_f = m;
								celle[record.Length - 1] = new DataGridViewTextBoxCell();
								celle[record.Length - 1].Tag = cdOrdine;
								celle[record.Length - 1].Value = m.ToString();
								righePerGruppo[tabInfo.tab_appartenenza][m].Height = 28;
								// celle[1] is the row header cell, which belongs to HeaderCell and
								// not to Cells, so it is left out. The rest matches this
								// sub-table's columns: the hidden x column, one cell per dati
								// column from index 2, then REORDER.
								DataGridViewCell[] celleRiga = new DataGridViewCell[celle.Length - 1];
								int iCelle = 0;
								int iCelleRiga = 0;
								while (iCelle < celle.Length)
								{
									if (iCelle != 1)
									{
										celleRiga[iCelleRiga] = celle[iCelle];
										iCelleRiga++;
									}
									iCelle++;
								}
								righePerGruppo[tabInfo.tab_appartenenza][m].Cells.AddRange(celleRiga);
							}
						}
					}
				}
				// xPulsanti is meant to carry the button x position across groups.
				// FrmTabStatUnic_ResizeEnd recalculates every location afterwards.
				int xPulsanti = 0;
				int larghezzaPulsante = 0;
				// Groups with no rows get no grid on screen and no buttons.
				foreach (string appartenenza in this.infoForm.dg_hash.Keys)
				{
					List<DataGridViewRow> lstRighe = new List<DataGridViewRow>();
					if (righePerGruppo[appartenenza].Count > 0)
					{
						datiPresenti = true;
						this.currentDg = this.infoForm.dg_hash[appartenenza];
						for (int iRiga = 0; iRiga < righePerGruppo[appartenenza].Count; iRiga++)
						{
							if (righePerGruppo[appartenenza][iRiga] != null)
							{
								lstRighe.Add(righePerGruppo[appartenenza][iRiga]);
							}
						}
						// Each grid is docked into pnlMain while the tab control and panelTabs are
						// hidden. The b_Click call at the end of each pass hides the grid just
						// added unless it holds the first button's sub-table.
						this.currentDg.Rows.AddRange(lstRighe.ToArray());
						this.TbcMain.Visible = false;
						this.panelTabs.Visible = false;
						this.currentDg.Dock = DockStyle.Fill;
						this.currentDg.Location = new Point(104, 0);
						this.currentDg.Visible = true;
						this.pnlMain.Controls.Add(this.currentDg);
						// Built once and shared by all groups.
						if (this.pnl_lst_btn == null)
						{
							this.pnl_lst_btn = new Panel();
							this.pnl_lst_btn.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
							this.pnl_lst_btn.Height = 100;
							this.pnl_lst_btn.Location = this.pnlMain.Location;
							this.pnl_lst_btn.Width = this.pnlMain.Size.Width;
						}
						Button button = new Button();
						// Measures every title in LstTabInfo, not only this group's, so all
						// buttons get the same width: the widest title plus 10 px.
						Graphics graphics = this.pnl_lst_btn.CreateGraphics();
						float larghezzaMax = 0f;
						for (int iTitolo = 0; iTitolo < this.infoForm.LstTabInfo.Count; iTitolo++)
						{
							SizeF misura = graphics.MeasureString(this.infoForm.LstTabInfo[iTitolo].TitoloTab, button.Font);
							if (misura.Width > larghezzaMax)
							{
								larghezzaMax = misura.Width;
							}
						}
						graphics.Dispose();
						int iTab = 0;
						for (; iTab < this.infoForm.LstTabInfo.Count; iTab++)
						{
							if (this.infoForm.LstTabInfo[iTab].tab_appartenenza == appartenenza)
							{
								button = new Button();
								button.Text = this.infoForm.LstTabInfo[iTab].TitoloTab;
								button.Width = (int)larghezzaMax + 10;
								button.Location = new Point(xPulsanti + button.Size.Width * iTab, 0);
								button.Click += new EventHandler(this.b_Click);
								// The Tag links the button to its TabInfo for b_Click, printing
								// and charts.
								button.Tag = this.infoForm.LstTabInfo[iTab];
								this.pnl_lst_btn.Controls.Add(button);
								this.list_chk_tab.Add(button);
								larghezzaPulsante = button.Size.Width;
							}
						}
						xPulsanti = larghezzaPulsante * (iTab - 1);
						if (!this.Controls.Contains(this.pnl_lst_btn))
						{
							this.Controls.Add(this.pnl_lst_btn);
						}
						this.pnlOp.Enabled = true;
						// Selects the first button of all and then lays out the buttons; both
						// steps run again for each later group.
						this.b_Click(this.list_chk_tab[0], null);
						this.FrmTabStatUnic_ResizeEnd(null, null);
					}
				}
			}
			else
			{
				this.lblInfo.Text = "Dati statistici non esistenti";
			}
			this.progressBar1.Visible = false;
			this.lblProgress.Visible = false;
			// No group had rows. A comparison form reports that the same start period was chosen,
			// any other form reports missing data, and then the form closes.
			if (!datiPresenti)
			{
				if (this.infoForm.IdConfronto == "Confronto")
				{
					MessageBox.Show("E' stato selezionato lo stesso periodo di partenza. Operazione annullata.", "Errore di impostazione date", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					MessageBox.Show("Dati non presenti per il periodo \"" + this.Text + "\"", "Dati non presenti", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				base.Close();
			}

		}
		/// <summary>
		/// Draws value campo as a sparkline of '#'-separated series, with '|'-separated points,
		/// into a 54 x 30 bitmap (50 x 20 plus margins) and puts it in the image cell celle[campo -
		/// 1]. An empty or "0" series is skipped. Values are shifted so that the smaller of 0 and
		/// the lowest value sits on the bottom line, and the first and last points are coloured by
		/// direction.
		/// </summary>
		internal static void stampa_grafico_cella(string[] rigaTxt, DataGridViewCell[] celle, int campo, cellData cellInfo)
		{
			int larghezza = 50;
			int altezza = 20;
			int margineX = 2;
			int margineY = 5;
			int passo = 0;
			float raggio = 2f;
			float scala = 0f;
			Bitmap bitmap = new Bitmap(larghezza + margineX * 2, altezza + margineY * 2);
			((DataGridViewImageCell)celle[campo - 1]).Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			string[] serie = rigaTxt[campo].Split(new char[]
			{
				'#'
			});
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			// Series 0 is black and series 1 violet; further series repeat the pair.
			Color[] colori = new Color[2];
			colori[0] = Color.Black;
			colori[1] = Color.Violet;
			float[][] valori = new float[serie.Length][];
			// Both start at 0, so the vertical range always includes 0. Example: points 2|5|3 give
			// the range 0 to 5.
			float massimo = 0f;
			float minimo = 0f;
			for (int i = 0; i < serie.Length; i++)
			{
				if (!(serie[i] == "") && !(serie[i] == "0"))
				{
					string[] punti = serie[i].Split(new char[]
					{
						'|'
					});
					valori[i] = new float[punti.Length];
					celle[campo - 1].Value = "";
					for (int j = 0; j < punti.Length; j++)
					{
						// '.' is dropped as a thousands separator and ',' becomes the current
						// decimal separator. Example: "1.234,5" reads as 1234.5, and unreadable
						// text counts as 0.
						if (!float.TryParse(punti[j].Replace(".", "").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out valori[i][j]))
						{
							valori[i][j] = 0f;
						}
					}
					for (int k = 0; k < valori[i].Length; k++)
					{
						if (valori[i][k] > massimo)
						{
							massimo = valori[i][k];
						}
						if (valori[i][k] < minimo)
						{
							minimo = valori[i][k];
						}
					}
				}
			}
			for (int l = 0; l < serie.Length; l++)
			{
				if (!(serie[l] == "") && !(serie[l] == "0"))
				{
					for (int m = 0; m < valori[l].Length; m++)
					{
						// Moves every value up by -minimo, so the range now starts at 0.
						valori[l][m] += minimo * -1f;
					}
					// Integer step across the 50 px width. Example: 6 points give a step of 10 px.
					// A single point has no step and is drawn at the left edge.
					passo = (valori[l].Length > 1) ? larghezza / (valori[l].Length - 1) : 0;
					// When every value is 0, the range is set to 0..2 so the scale stays finite,
					// and the points then sit on the bottom line.
					if (massimo - minimo == 0f)
					{
                        massimo = 2;
						minimo = 0;
					}
					// Pixels per unit. Example: for the range 0 to 5 the scale is 20 / 5 = 4, so 5
					// is drawn at y 30 - 20 - 5 = 5 and 0 at y 25. With 3 points the step is 25
					// px.
					scala = (float)(altezza / (massimo - minimo));
				}
			}
			massimo += minimo * -1f;
			minimo = 0f;
			for (int n = 0; n < serie.Length; n++)
			{
				if (!(serie[n] == "") && !(serie[n] == "0"))
				{
					for (int iPunto = 0; iPunto < valori[n].Length; iPunto++)
					{
						if (iPunto + 1 < valori[n].Length)
						{
							using (Pen pen = new Pen(colori[n % colori.Length]))
							{
								// y grows downwards, so the scaled value is subtracted from the
								// bitmap height.
								graphics.DrawLine(pen, iPunto * passo + margineX, bitmap.Height - scala * valori[n][iPunto] - margineY, (iPunto + 1) * passo + margineX, bitmap.Height - scala * valori[n][iPunto + 1] - margineY);
							}
						}
						using (SolidBrush solidBrush = new SolidBrush(colori[n % colori.Length]))
						{
							graphics.FillEllipse(solidBrush, new RectangleF(iPunto * passo + margineX - raggio, bitmap.Height - scala * valori[n][iPunto] - margineY - raggio, raggio * 2f, raggio * 2f));
						}
						// The end points are drawn again in colour. When the first value is above
						// the last, the first point is green and the last red; when it is below,
						// the colours are reversed; when they are equal, both are gray.
						if (iPunto == 0 || iPunto == valori[n].Length - 1)
						{
                            System.Drawing.Brush brush;
                            float diametro;
							if (iPunto == 0)
							{
								if (valori[n][0] > valori[n][valori[n].Length - 1])
								{
									brush = Brushes.Green;
									diametro = raggio * 2f;
								}
								else if (valori[n][0] < valori[n][valori[n].Length - 1])
								{
									brush = Brushes.Red;
									diametro = raggio * 2f;
								}
								else
								{
									brush = Brushes.Gray;
									diametro = raggio * 2f;
								}
							}
							else if (valori[n][0] > valori[n][valori[n].Length - 1])
							{
								brush = Brushes.Red;
								diametro = raggio * 2f;
							}
							else if (valori[n][0] < valori[n][valori[n].Length - 1])
							{
								brush = Brushes.Green;
								diametro = raggio * 2f;
							}
							else
							{
								brush = Brushes.Gray;
								diametro = raggio * 2f;
							}
							graphics.FillEllipse(brush, new RectangleF(iPunto * passo + margineX - diametro / 2f, bitmap.Height - (scala * valori[n][iPunto] + margineY) - diametro / 2f, diametro, diametro));
						}
					}
				}
			}
			graphics.Dispose();
			// The bitmap replaces the empty text set while parsing; valore_f stays 0, so the cell
			// carries no number.
			celle[campo - 1].Value = bitmap;
			cellInfo.valore_f = 0f;
		}
		/// <summary>
		/// Draws value campo as a barcode without header or footer text on a white 124 x 34 bitmap
		/// marked 600 dpi and puts it in the image cell celle[campo - 1]; the caller has already
		/// kept the raw text in cellInfo.dati_graf.
		/// </summary>
		internal static void stampa_minsan_cella(string[] rigaTxt, DataGridViewCell[] celle, int campo, cellData cellInfo)
		{
			int larghezza = 120;
			int altezza = 30;
			int margineX = 2;
			int margineY = 2;
			Bitmap bitmap = new Bitmap(larghezza + margineX * 2, altezza + margineY * 2);
			bitmap.SetResolution(600f, 600f);
			((DataGridViewImageCell)celle[campo - 1]).Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			BarCodeCtrl barCodeCtrl = new BarCodeCtrl();
			barCodeCtrl.VertAlign = BarCodeCtrl.AlignType.CENTER;
			barCodeCtrl.ShowFooter = false;
			barCodeCtrl.ShowHeader = false;
			barCodeCtrl.BarCode = rigaTxt[campo];
			barCodeCtrl.stampa_bar_explorer(ref graphics, new PointF(0f, 5f), new SizeF(120f, 26f), new System.Drawing.Font("Arial", 10f), rigaTxt[campo], "", Color.Black, Color.Black, "", new System.Drawing.Font("arial", 10f), new System.Drawing.Font("arial", 10f));
			celle[campo - 1].Value = bitmap;
			cellInfo.valore_f = 0f;
		}
		/// <summary>
		/// Switches to the clicked button's sub-table: shows its grid, highlights the button, shows
		/// that sub-table's columns, sizes the grid and rebuilds the column buttons. sender must be
		/// a Button whose Tag is a TabInfo; e is not used, so code calls it with null. The
		/// highlighted index in lstButton is read before cancellaPulsanti runs and is passed to
		/// visualizzaPulsanti.
		/// </summary>
		private void b_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			TabInfo tabInfo = (TabInfo)button.Tag;
			int btnSel = -1;
			this.b_click_hide_show(tabInfo);
			btnSel = this.b_click_find_btn(btnSel);
			this.cancellaPulsanti();
			// The chart button is enabled only when tabInfo.HasGraph is true and charts are not
			// disabled by "Grafico" in the tabs' button list.
			this.btnGrafico.Enabled = (tabInfo.HasGraph && !tabInfo.GraficoDisabilitato);
			this.b_click_tab(button);
			this.b_click_col(tabInfo);
			this.b_click_set_curdg();
			this.visualizzaPulsanti(tabInfo.PulsantiColonne, tabInfo.OrdinePulsantiColonne, tabInfo.PulsantiOrdine, tabInfo.PulsantiSubColonne, btnSel);
		}
		/// <summary>
		/// Shows the grid of ti's group, hides the previous grid and makes the new one currentDg;
		/// nothing changes when it is already current.
		/// </summary>
		private void b_click_hide_show(TabInfo ti)
		{
			if (this.infoForm.dg_hash[ti.tab_appartenenza] != this.currentDg)
			{
				this.infoForm.dg_hash[ti.tab_appartenenza].Visible = true;
				this.currentDg.Visible = false;
				this.currentDg = this.infoForm.dg_hash[ti.tab_appartenenza];
			}
		}
		/// <summary>
		/// Returns the index of the first lstButton whose back colour is the highlight colour, or
		/// btn_sel unchanged (-1 from b_Click) when none has it.
		/// </summary>
		private int b_click_find_btn(int btn_sel)
		{
			for (int i = 0; i < this.lstButton.Count; i++)
			{
				if (this.lstButton[i].BackColor == this.fm.Uc.SfondoExplorerMenu.Colore)
				{
					btn_sel = i;
					break;
				}
			}
			return btn_sel;
		}
		/// <summary>
		/// The autosizing runs only the first time a grid is shown. After that both size modes are
		/// already set and the check fails, so the Mono widening by 8 px is applied once per grid.
		/// </summary>
		private void b_click_set_curdg()
		{
			if (this.currentDg.RowHeadersWidthSizeMode != DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders || this.currentDg.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
			{
				this.currentDg.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
				this.currentDg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
				this.currentDg.AutoResizeColumns();
				this.currentDg.AutoResizeColumnHeadersHeight();
				// Mono sizes the row headers only when asked, and leaves the cells' padding out of
				// the column widths.
				this.currentDg.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
				if (sottoMono)
				{
					foreach (DataGridViewColumn c in this.currentDg.Columns)
					{
						c.Width += 8;
					}
				}
			}
		}
		/// <summary>
		/// Columns with a ColInfo are shown only when marked visible and tied to ti by title;
		/// columns without one, such as REORDER, keep their visibility.
		/// </summary>
		private void b_click_col(TabInfo ti)
		{
			for (int i = 0; i < this.currentDg.Columns.Count; i++)
			{
				if (this.currentDg.Columns[i].Tag != null)
				{
					ColInfo colInfo = (ColInfo)this.currentDg.Columns[i].Tag;
					if (colInfo.visibile && ti.TitoloTab == colInfo.TitoloTab)
					{
						this.currentDg.Columns[i].Visible = true;
					}
					else
					{
						this.currentDg.Columns[i].Visible = false;
					}
				}
			}
		}
		/// <summary>
		/// The highlight colour set here is how get_current_button finds the current sub-table.
		/// </summary>
		private void b_click_tab(Button pulsante)
		{
			for (int i = 0; i < this.list_chk_tab.Count; i++)
			{
				this.list_chk_tab[i].BackColor = this.fm.Uc.SfondoFinestra.Colore;
				this.list_chk_tab[i].ForeColor = Color.Black;
			}
			pulsante.BackColor = this.fm.Uc.SfondoPulsante.Colore;
			pulsante.ForeColor = Color.White;
		}
		/// <summary>
		/// Draws one page of currentDg with the window title, the button text and lblInfo as its
		/// heading, and returns whether more pages follow. Pages before FromPage are drawn, cleared
		/// and drawn over on the same page, and after ToPage the answer is false. Example with
		/// currentPage at 1, FromPage 3 and ToPage 4: the first call draws pages 1 and 2, clears
		/// them and keeps page 3; the second call prints page 4 and returns false.
		/// </summary>
		public override bool printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Mono's preview control makes its pages from its paint: DoEvents would start them again inside this page.
			if (!sottoMono)
				System.Windows.Forms.Application.DoEvents();
			bool print_other_page;
			string titoloTab = this.get_current_button().Text;
			while (true)
			{
				this.samePage = this.dataGridViewPrinter.DrawDataGridView(this.currentDg, e.Graphics, this.samePage, this.infoForm.TitleBar + " - " + titoloTab + "\r\n" + this.lblInfo.Text);
				print_other_page = this.samePage;
				// ToPage 0 means no range was chosen, so every page is kept.
				if (this.currentPage >= e.PageSettings.PrinterSettings.FromPage || e.PageSettings.PrinterSettings.ToPage == 0)
				{
					break;
				}
				this.currentPage++;
				e.Graphics.Clear(System.Drawing.Color.White);
			}
			if (this.currentPage >= e.PageSettings.PrinterSettings.ToPage && e.PageSettings.PrinterSettings.ToPage != 0)
			{
				print_other_page = false;
			}
			this.currentPage++;
			return print_other_page;
		}
		/// <summary>
		/// Returns the button with the highlight colour set by b_click_tab, or null when no button
		/// has it.
		/// </summary>
		protected Button get_current_button()
		{
			for (int i = 0; i < this.list_chk_tab.Count; i++)
			{
				if (this.list_chk_tab[i].BackColor == this.fm.Uc.SfondoPulsante.Colore)
				{
					return this.list_chk_tab[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Opens the chart for the selected sub-table by calling fm.nuovoGrafico through fm.Invoke
		/// with the current grid and the form info for its TabInfo. Any exception, such as the one
		/// from having no highlighted button, is caught and ignored.
		/// </summary>
		protected override void visualizzaGrafico()
		{
			try
			{
				Button button = this.get_current_button();
				this.fm.Invoke(new FrmTabStat.frmNuovoGraficoDelegate(this.fm.nuovoGrafico), new object[]
				{
					this.currentDg,
					this.infoForm.GenSingoloFormInfo((TabInfo)button.Tag)
				});
			}
			catch
			{
			}
		}
		/// <summary>
		/// Whether the CSV export writes column c: with no shown groups the columns marked visible,
		/// otherwise the shown columns and those of a shown group (gruppi).
		/// </summary>
		private static bool colonnaEsportata(DataGridViewColumn c, List<string> gruppi, Regex regex)
		{
			ColInfo colInfo = (ColInfo)c.Tag;
			// The group is the header text after the first '[' with ']' removed. Example:
			// "Vendite\n[Mese]" gives "Mese". A column without a ColInfo, such as REORDER, is
			// never exported.
			return colInfo != null && ((colInfo.visibile && gruppi.Count == 0) || c.Visible || (regex.Match(c.HeaderCell.Value.ToString()).Success && gruppi.Contains(c.HeaderCell.Value.ToString().Split(new char[]
			{
				'['
			})[1].Replace("]", ""))));
		}

		/// <summary>
		/// Writes every grid in infoForm.dg_hash to filename, one block per group. Each block has a
		/// line with the group key and each exported column's sub-table title, a line with the
		/// column headers, one line per row starting with the row header, and then blank lines.
		/// Values are quoted and separated by the current culture's list separator. A failed write
		/// shows a message, and the export goes on with the next piece.
		/// </summary>
		protected override void scriviCSV(string filename)
		{
			string testo = "";
			// Holds the groups of shown grouped columns. It grows across grids, so a group found
			// in one grid also exports that group's columns in later grids.
			List<string> gruppi = new List<string>();
			TextWriter textWriter = new StreamWriter(filename);
			Regex regex = new Regex("\\[.*\\]");
			// The file is closed also when writing fails, so that it is not left locked.
			try
			{
				foreach (string appartenenza in this.infoForm.dg_hash.Keys)
				{
					foreach (DataGridViewColumn col in this.infoForm.dg_hash[appartenenza].Columns)
					{
						// Collects the group of each shown column whose header holds a [group].
						if (col.Tag != null && (col.Visible || (regex.Match(col.HeaderCell.Value.ToString()).Success && gruppi.Contains(col.HeaderCell.Value.ToString().Split(new char[]
						{
							'['
						})[1].Replace("]", "")))) && regex.Match(col.HeaderCell.Value.ToString()).Success)
						{
							string gruppo = col.HeaderCell.Value.ToString().Split(new char[]
							{
								'['
							})[1].Replace("]", "");
							if (!gruppi.Contains(gruppo))
							{
								gruppi.Add(gruppo);
							}
						}
					}
					testo = testo + "\"" + appartenenza + "\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
					foreach (DataGridViewColumn col in this.infoForm.dg_hash[appartenenza].Columns)
					{
						ColInfo colInfo = (ColInfo)col.Tag;
						// The same columns as the header and data lines below.
						if (colonnaEsportata(col, gruppi, regex))
						{
							testo = testo + "\"" + colInfo.TitoloTab + "\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
						}
					}
					testo += "\r\n";
					testo = testo + "\"\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
					foreach (DataGridViewColumn col in this.infoForm.dg_hash[appartenenza].Columns)
					{
						if (colonnaEsportata(col, gruppi, regex))
						{
							testo = string.Concat(new string[]
							{
								testo,
								"\"",
								col.HeaderCell.Value.ToString().Replace("\r", "").Replace("\n", " "),
								"\"",
								CultureInfo.CurrentCulture.TextInfo.ListSeparator
							});
						}
					}
					// Drops the separator after the last header.
					testo = testo.TrimEnd(new char[]
					{
						CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]
					});
					testo += "\r\n";
					try
					{
						textWriter.Write(testo);
					}
					catch (Exception ex)
					{
						MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					foreach (DataGridViewRow riga in this.infoForm.dg_hash[appartenenza].Rows)
					{
						DataGridView grid = this.infoForm.dg_hash[appartenenza];
						testo = string.Concat(new string[]
						{
							"\"",
							riga.HeaderCell.Value.ToString(),
							"\"",
							CultureInfo.CurrentCulture.TextInfo.ListSeparator
						});
						textWriter.Write(testo);
						for (int i = 0; i < riga.Cells.Count; i++)
						{
							DataGridViewCell cella = riga.Cells[i];
							cellData cd = (cellData)cella.Tag;
							// Cells and columns share indexes, so a cell is written only when its
							// column is exported.
							if (colonnaEsportata(grid.Columns[i], gruppi, regex))
							{
								// Barcode cells hold a bitmap, so the raw text kept in dati_graf
								// is written instead.
								if (cd != null && cd.Tipo == 'm')
								{
									testo = "\"" + cd.dati_graf.ToString() + "\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
								}
								else
								{
									testo = "\"" + cella.Value.ToString() + "\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
								}
								try
								{
									textWriter.Write(testo);
								}
								catch (Exception ex)
								{
									MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
							}
						}
						testo = "\r\n";
						try
						{
							textWriter.Write(testo);
						}
						catch (Exception ex)
						{
							MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					testo = "\r\n\r\n";
					try
					{
						textWriter.Write(testo);
					}
					catch (Exception ex)
					{
						MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			finally
			{
				textWriter.Close();
			}
		}
		/// <summary>
		/// No action: this form switches sub-tables through its buttons while TbcMain stays hidden.
		/// </summary>
		protected override void tbcMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Stores CalcolaOrientamento's result for currentDg and the selected sub-table's heading
		/// in sceltoOrizzontale, and reports no further pages.
		/// </summary>
		protected override void fakePd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			TabInfo tabInfo = (TabInfo)this.get_current_button().Tag;
			string titoloTab;
			if (tabInfo != null)
			{
				titoloTab = tabInfo.TitoloTab;
			}
			else
			{
				titoloTab = "";
			}
			this.sceltoOrizzontale = this.fakeDataGridViewPrinter.CalcolaOrientamento(this.currentDg, e.Graphics, this.infoForm.TitleBar + " - " + titoloTab + "\r\n" + this.lblInfo.Text);
			e.HasMorePages = false;
		}
		protected override void visualizzaColonne()
		{
			base.visualizzaColonne();
		}
		/// <summary>
		/// Finds str in currentDg, ignoring case, and selects one match per call. The first call
		/// collects the matches: row headers on the first column's pass, and visible cells in
		/// visible columns from index 1, so column 0 is not searched. Later calls step through that
		/// list and wrap to the start with a message. Example with 3 matches: the first three calls
		/// select matches 0, 1 and 2, and the fourth wraps to 0. Returns false for an empty str or
		/// when nothing matched.
		/// </summary>
		protected override bool cercaStringa(string str)
		{
			if (str != "")
			{
				DataGridView dataGridView = this.currentDg;
				dataGridView.ClearSelection();
				foreach (object cella in dataGridView.SelectedCells)
				{
					((DataGridViewCell)cella).Selected = false;
				}
				if (this.celleTrovate != null)
				{
					if (this.posizioneTrovata >= this.celleTrovate.Count)
					{
						this.posizioneTrovata = 0;
						this.lblCercaStatus.Text = "Raggiunta la fine della tabella, ricomincio dall'inizio";
					}
					else
					{
						this.lblCercaStatus.Text = "";
					}
				}
				else
				{
					this.trovatoQualcosa = false;
					this.posizioneTrovata = 0;
					this.celleTrovate = new List<DataGridViewCell>();
					for (int i = 1; i < dataGridView.Columns.Count; i++)
					{
						for (int j = 0; j < dataGridView.Rows.Count; j++)
						{
							// Row headers once per row, on the first column's pass.
							if (i == 1 && dataGridView.Rows[j].HeaderCell.Value.ToString().ToUpper().Contains(str.ToUpper()))
							{
								this.celleTrovate.Add(dataGridView.Rows[j].HeaderCell);
								this.trovatoQualcosa = true;
							}
							if (dataGridView.Rows[j].Visible && dataGridView.Columns[i].Visible && dataGridView.Rows[j].Cells[i].Value.ToString().ToUpper().Contains(str.ToUpper()))
							{
								this.celleTrovate.Add(dataGridView.Rows[j].Cells[i]);
								this.trovatoQualcosa = true;
							}
						}
					}
				}
				if (this.trovatoQualcosa)
				{
					// A row header has ColumnIndex -1, so its whole row is selected and the grid
					// scrolls only to that row.
					if (this.celleTrovate[this.posizioneTrovata].ColumnIndex != -1)
					{
						this.celleTrovate[this.posizioneTrovata].Selected = true;
					}
					else
					{
						dataGridView.Rows[this.celleTrovate[this.posizioneTrovata].RowIndex].Selected = true;
					}
					if (this.celleTrovate[this.posizioneTrovata].ColumnIndex != -1)
					{
						dataGridView.FirstDisplayedScrollingColumnIndex = this.celleTrovate[this.posizioneTrovata].ColumnIndex;
					}
					dataGridView.FirstDisplayedScrollingRowIndex = this.celleTrovate[this.posizioneTrovata].RowIndex;
					this.posizioneTrovata++;
					return true;
				}
			}
			return false;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Only creates the components container that Dispose releases.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
		}
	}
}
