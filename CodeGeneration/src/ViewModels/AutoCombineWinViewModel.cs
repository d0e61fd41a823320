/*
 * Builds one block of generated text from a grid of rows and a set of window checkboxes, and
 * copies it to the clipboard. OnViewLoaded or InitTileAndCurrentTemplate fills a fresh GridEditor.
 * The copy command calls RaiseCombine, which runs Combine and then places the result on the
 * clipboard. Combine walks the grid rows and sends each accepted row into per-section
 * StringBuilders, chosen by row index and checkbox. It then joins those sections with fixed text
 * into CompineText. The checkbox properties, InitEvtsString and initAppString are supplied through
 * settable properties and must be in place before Combine runs; CompineText keeps the last result
 * until the next run.
 */
using CodeGeneration.FilesOP;
using CodeGeneration.UserControls;
using ExceptionReport.eUtils;
using LYPUtils;
using LYPUtils.Converts.Encodings;
using LYPUtils.Converts;
using LYPUtils.Cryptos.Algorithms;
using ProviderServices;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using LYPUtilsExtends.FPanelDlg;
using GalveLor.RetModels;
using LYPUtilsExtends.RetModelExtends;
using DbModels.TemplateInfos;
using GalveLor.Entity;

namespace CodeGeneration.ViewModels
{
    internal partial class AutoCombineWinViewModel:BindBusyWinViewModel
    {
        /// <summary>
        /// Window caption, set when the view loads and again by InitTileAndCurrentTemplate.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// A fresh GridEditor replaces any earlier one, so rows typed before a reload are lost and
        /// Combine reads only the new grid.
        /// </summary>
        protected override void OnViewLoaded()
        {
            this.Title = "自动组合代码";
            // Rows are built from Files in order as "index|FileName". With Files holding A.script
            // and B.script, the grid text is "0|A.script\n1|B.script", so column 0 holds the
            // position and column 1 the file name. Combine keys its sections on the row index, so
            // the file at position 1 feeds the proPg1 sections, the files at 4 and 5 the proPg2
            // and jiekou2 sections, and so on. An empty Files list gives an empty string.
            this.gridEditor = new GridEditor();
            // 每个生成的文件一行：序号和名称
            this.gridEditor.dataGrid.setRows(string.Join("\n", Files.Select((f, i) => $"{i}|{f.FileName}")));
        }
        protected override void OnViewClosing()
        {
            base.OnViewClosing();
        }
        public bool WordWarp { get; set; } = true;
        /// <summary>
        /// Runs Combine first, so the clipboard always gets the text for the current grid and
        /// checkboxes, never a stale result from an earlier press.
        /// </summary>
        internal void RaiseCombine()
        {
            Combine();
         
            // Clipboard.SetText throws on a null argument; CompineText is never null here because
            // Combine always assigns it a concatenated string.
            Clipboard.SetText(this.CompineText);
        }
        /// <summary>
        /// Builds CompineText from every grid row whose first and second cells are both non-empty.
        /// Rows with a null height or an empty cell add nothing. The isProcessNull parameter is not
        /// read in the shown body.
        /// </summary>
        private void Combine(bool isProcessNull = false)
        {
            // Both outputs are cleared first, so a run that throws part-way leaves them empty
            // rather than holding text from the previous run.
            CompineText = "";
            CompineErrorText = "";
            // One builder per generated section. Each fills only from the row indexes and
            // checkboxes below, and is read back once in the final concatenation.
            StringBuilder portfilesb = new StringBuilder();
            StringBuilder xianfuserb = new StringBuilder();
            // Collects row 4's jiekou2 wrapper. Row 5's error wrapper goes to jiekoubuilderERRb
            // and is appended here only after the loop, so the success wrapper always comes first
            // in the output.
            StringBuilder jiekoubuildersb = new StringBuilder();
            StringBuilder xianfuserERRb = new StringBuilder();
            StringBuilder jiekoubuilderERRb = new StringBuilder();
            // A second switch body: one "case val1:" with a PostInvoke of val2 for each accepted
            // row, then a default that resets port1, closed by a brace. It is placed after the
            // StPrp, StPrg and StPrgShareinit text in the output.
            StringBuilder proeither = new StringBuilder();
            // Filled only by rows 12 and 13 when propg2eitherfirsthasok is checked; both of its
            // plain handlers reset port1.
            StringBuilder proOD = new StringBuilder();
            // Filled only by rows 14 and 15 when sharesEither is checked.
            StringBuilder shareEither=new StringBuilder();
            // Filled by rows 16 and 17 under proPgedit, with handlers that reset port1.
            StringBuilder propgEither = new StringBuilder();
            // Filled by rows 18 and 19, also under proPgedit, with handlers that reset port2.
            StringBuilder propgEitherEidt = new StringBuilder();
            // Filled only by rows 20 and 21 when proPgdel is checked.
            StringBuilder proPgEitherDel = new StringBuilder();
            // Takes rows 1 to 3 under proPg1. These are the fixed share-info handlers plus the
            // EW45 wrappers named from the row value.
            StringBuilder ew45 = new StringBuilder();
            // Takes rows 4 and 5 under proPg2.
            StringBuilder ew1 = new StringBuilder();
            // Holds at most one line per run, because only row 1 with proPg1 writes to it.
            StringBuilder stopPgb = new StringBuilder();
            // Like stPrg and stPrgShareinit, holds at most one entry per run, since only row index
            // 1 reaches it.
            StringBuilder stPrp = new StringBuilder();
            StringBuilder stPrg = new StringBuilder();
            StringBuilder stPrgShareinit = new StringBuilder();
            // Takes rows 6 and 7 under proPg3.
            StringBuilder ew2 = new StringBuilder();
            // Takes rows 8 and 9 under jiekou1page.
            StringBuilder jiekou1 = new StringBuilder();
            // Takes rows 10 and 11 under jiekouverifypage.
            StringBuilder jiekou45Verify = new StringBuilder();
            StringBuilder dbclass = new StringBuilder();
            StringBuilder model = new StringBuilder();
            // Walks rows 0 up to gridEditor.RowCount. The numbered branches below key on the
            // absolute row index, so inserting or deleting a grid row shifts which callback each
            // row produces.
            for (int i = 0; i < this.gridEditor.RowCount; i++)
            {
                // A row whose height is null is skipped, so it takes no part in output even when
                // its cells hold text.
                if (this.gridEditor.Definition.RowDefinitions[i].Height==null)
                {
                    continue;
                }
                // Column 0 becomes the case label and port number; column 1 becomes the name used
                // in the generated function and variable names.
                string val1 = gridEditor.dataGrid.getIBox(i,0).Text;
                // getIBox takes the same index i that selects the numbered sections below, so the
                // cell text and the section it feeds always come from one row.
                string val2 = gridEditor.dataGrid.getIBox(i, 1).Text;
                // Both cells must be non-empty; a row with only one value is left out completely,
                // including from the port and case lists.
                if (!string.IsNullOrEmpty(val1)&&!string.IsNullOrEmpty(val2))
                {

                    // Trimming happens only after the emptiness test, so a cell of spaces passes
                    // the test and still produces a line with an empty value.
                    val1 = val1.Trim();
                    // Leading slashes are removed from the name, e.g. "//Abc " becomes "Abc", so a
                    // path-like entry can be typed as it appears.
                    val2 = val2.Trim().TrimStart(new char[]{'/'});
                    // Every accepted row, whatever its index, adds one port line and one case
                    // label; the row-specific blocks below are added on top.
                    portfilesb.AppendLine(string.Format("port {0} {1};", val1, val2));
                    // For a row "5|Abc", portfilesb gets "port 5 Abc;" and proeither gets "case
                    // 5:" here. The lines after the numbered blocks add "\tmodel:app.send(Abc,
                    // this);" and "\tPostInvoke(Abc);", each followed by "break;". Row 0, and
                    // every row from 22 on, match none of the numbered branches, so they add only
                    // these lines.
                    proeither.AppendLine(string.Format("case {0}:", val1));
                    // Row 1 with proPg1 checked produces the stop flag, the StPrp and StPrg
                    // declarations and the port1 init line, all using the upper-cased name.
                    if (i == 1 && proPg1.IsChecked == true)
                    {
                        // This one fixed line ends up in the second part of CompineText, just
                        // ahead of that part's Initialize function.
                        stopPgb.AppendLine("asStopPg1 = false;");
                        // The doubled braces print as single ones, so a name "abc" gives "StPrp
                        // ABC(&aPrp_Pg) { }" on one line.
                        stPrp.AppendFormat("StPrp {0}(&aPrp_Pg) {{ }}", val2.ToUpper()).AppendLine();
                        // In AppendFormat, "{{" is written as a literal brace, so "abc" gives
                        // "StPrg ABC(StPrgShareinit_Pg) {" and the body below closes it with "}".
                        stPrg.AppendFormat("StPrg {0}(StPrgShareinit_Pg) {{",val2.ToUpper()).AppendLine();
                        // The body lines are indented three tabs and the closing brace two. The
                        // declaration line carries the opening brace, and the closing brace sits
                        // alone after the timeout call.
                        stPrg.AppendLine("\t\t\tNet_SetAppAddr(_appAddr);");
                        stPrg.AppendLine("\t\t\tNet_OPENAPP(0x43, 42, _reqHead);");
                        stPrg.AppendLine("\t\t\tthis.TimeOut(false, TcpTimeOutSeconds, AfterOutTime);");
                        stPrg.AppendLine("\t\t}");
                        // With "abc" this gives "this.port1->StPrg(ABC);". The output lists stPrp,
                        // stPrg and stPrgShareinit in that order, so row 1's declaration,
                        // definition and init call appear together ahead of the proeither switch.
                        stPrgShareinit.AppendFormat("this.port1->StPrg({0});", val2.ToUpper()).AppendLine();
                    }
                    // Rows 2 and 3 with proPg1 checked append the fixed success and error handlers
                    // to ew45. These names do not use the row value, so only these two rows can
                    // produce them.
                    if (i == 2 && proPg1.IsChecked == true) //处理
                    {
                        // AppendFormat is called here with no arguments, so the text is copied as
                        // it stands. Any brace added to these fixed names would have to be
                        // doubled, or the call throws FormatException.
                        ew45.AppendFormat("void EWInnerWHsa205_AfterProcess()").AppendLine();
                        ew45.AppendLine("{");

                        // The body fetches the share info through port2, shows it, and then resets
                        // port2 with StPduInit. The reset is the last generated statement in both
                        // listBox45 branches.
                        ew45.AppendLine("\trefsharesInfo info = this.port2->GetShareInfo(this.app);");
                        // listBox45 decides whether the share info goes into a list box item or
                        // into the editable text.
                        if (listBox45.IsChecked==true)
                        {
                            // The escaped quotes yield a string literal in the output. The
                            // generated item text is the code and the name joined by a hyphen,
                            // with the code alone as the pair's second value.
                            ew45.AppendLine("\t((EIListBox)listShare.RelativeIndexItem)->AddValueTop(enABControl::KVPair(info.Code + \"-\" + info.Name, info.Code));");
                        }
                        else
                        {
                            // Uses the same hyphen-joined code and name, but writes it straight
                            // into the editable text instead of adding it at the top of the list.
                            ew45.AppendLine("\tlistShare.EditableText = info.Code + \"-\" + info.Name;");
                        }
                        ew45.AppendLine("\tthis.port2->StPduInit();");

                        ew45.AppendLine("}");
                    }
                    if (i == 3 && proPg1.IsChecked == true)
                    {
                        // The error handler shows a fixed message and then resets port2. Traced
                        // over rows 1 to 3 with proPg1 checked, ew45 ends up as: row 1's
                        // EW45_AfterProcess wrapper, row 2's plain AfterProcess handler, row 2's
                        // EW45_AfterProcessError wrapper, then this row 3 handler. The wrappers
                        // land in that order because they are appended later in the same loop
                        // pass.
                        ew45.AppendFormat("void EWInnerWHsa205_AfterProcessError()").AppendLine();
                        ew45.AppendLine("{");

                        ew45.AppendLine("\t\tApp->MessageBox(sa205Pg45::Err);");
                        ew45.AppendLine("\t\tthis.port2->StPduInit();");

                        ew45.AppendLine("}");
                    }
                    // Rows 4–7 follow the same pattern for proPg2 (ew1) and proPg3 (ew2); the cell
                    // value is checked but not used in these handler names.
                    if (i==4&&proPg2.IsChecked==true)
                    {
                        // Rows 4 and 5 feed ew1 only when proPg2 is checked. The same two rows
                        // also feed jiekoubuildersb and jiekoubuilderERRb when jiekou2 is checked,
                        // so one row can produce text in two sections under two different
                        // checkboxes.
                        ew1.AppendFormat("void EWInnerWHsa205Pg1_AfterProcess()").AppendLine();
                        ew1.AppendLine("{");
                        ew1.AppendLine("\tthis.port2->StPduInit();");
                        ew1.AppendLine("}");
                    }
                    if (i == 5 && proPg2.IsChecked == true)
                    {
                        // Differs from row 4's handler only in its name and in its two-tab
                        // indentation; both reset port2 and nothing else.
                        ew1.AppendFormat("void EWInnerWHsa205Pg1_AfterProcessError()").AppendLine();
                        ew1.AppendLine("{");

                        ew1.AppendLine("\t\tthis.port2->StPduInit();");

                        ew1.AppendLine("}");
                    }
                    if (i == 6 && proPg3.IsChecked == true)
                    {
                        // Like ew1, ew2 gets fixed handler names that never include the row's
                        // value. Only the suffixed wrappers added later carry the upper-cased
                        // name.
                        ew2.AppendFormat("void EWPrg1Pg_AfterProcess()").AppendLine();
                        ew2.AppendLine("{");
                        ew2.AppendLine("\tthis.port2->StPduInit();");
                        ew2.AppendLine("}");
                    }
                    if (i==7&&proPg3.IsChecked==true)
                    {
                        ew2.AppendFormat("void EWPrg1Pg_AfterProcessError()").AppendLine();
                        ew2.AppendLine("{");

                        ew2.AppendLine("\tthis.port2->StPduInit();");

                        ew2.AppendLine("}");
                    }
                    // Rows 8–11 build handlers named from the upper-cased value, e.g. "ab" gives
                    // "EWAB_AfterProcess".
                    if (i==8&&jiekou1page.IsChecked==true)
                    {
                        // Only the row 9 error handler resets port2; the row 8 handler has an
                        // empty body. No later block writes to jiekou1, so it holds at most these
                        // two functions.
                        jiekou1.AppendFormat("void EW{0}_AfterProcess()",val2.ToUpper()).AppendLine();
                        jiekou1.AppendLine("{");

                        jiekou1.AppendLine("}");
                    }
                    if (i == 9 && jiekou1page.IsChecked == true)
                    {
                        jiekou1.AppendFormat("void EW{0}_AfterProcessError()",val2.ToUpper()).AppendLine();
                        jiekou1.AppendLine("{");

                        jiekou1.AppendLine("\tthis.port2->StPduInit();");

                        jiekou1.AppendLine("}");
                    }
                    if (i ==10 && jiekouverifypage.IsChecked == true)
                    {
                        // Mirrors jiekou1 for rows 10 and 11: an empty success body, a port2 reset
                        // in the error body, and no suffixed wrappers.
                        jiekou45Verify.AppendFormat("void EW{0}_AfterProcess()", val2.ToUpper()).AppendLine();
                        jiekou45Verify.AppendLine("{");

                        jiekou45Verify.AppendLine("}");
                    }
                    if (i == 11 && jiekouverifypage.IsChecked == true)
                    {
                        jiekou45Verify.AppendFormat("void EW{0}_AfterProcessError()", val2.ToUpper()).AppendLine();
                        jiekou45Verify.AppendLine("{");

                        jiekou45Verify.AppendLine("\tthis.port2->StPduInit();");

                        jiekou45Verify.AppendLine("}");
                    }
                    // Rows 12–21 build handlers named from the lower-cased value, e.g. "Ab" gives
                    // "ab_AfterProcess". Rows 16–19 are all controlled by the proPgedit checkbox.
                    if (i == 12 && propg2eitherfirsthasok.IsChecked == true)
                    {
                        // Both proOD handlers, for rows 12 and 13, reset port1 rather than port2.
                        // Each is followed in the same pass by its suffixed wrapper from the later
                        // blocks.
                        proOD.AppendFormat("void {0}_AfterProcess()", val2.ToLower()).AppendLine();
                        proOD.AppendLine("{");
                        proOD.AppendLine("\tthis.port1->StPduInit();");
                        proOD.AppendLine("}");
                    }
                    if (i == 13 && propg2eitherfirsthasok.IsChecked == true)
                    {
                        proOD.AppendFormat("void {0}_AfterProcessError()", val2.ToLower()).AppendLine();
                        proOD.AppendLine("{");

                        proOD.AppendLine("\tthis.port1->StPduInit();");

                        proOD.AppendLine("}");
                    }
                    if (i == 14 && sharesEither.IsChecked == true)
                    {
                        // The row 14 success handler has an empty body. Only the row 15 error
                        // handler resets a port, and that port is port2.
                        shareEither.AppendFormat("void {0}_AfterProcess()", val2.ToLower()).AppendLine();
                        shareEither.AppendLine("{");
                        shareEither.AppendLine("}");
                    }
                    if (i == 15 && sharesEither.IsChecked == true)
                    {
                        shareEither.AppendFormat("void {0}_AfterProcessError()", val2.ToLower()).AppendLine();
                        shareEither.AppendLine("{");

                        shareEither.AppendLine("\tthis.port2->StPduInit();");

                        shareEither.AppendLine("}");
                    }
                    if (i == 16 && proPgedit.IsChecked == true)
                    {
                        // proPgedit drives two builders: rows 16 and 17 go to propgEither with
                        // port1 resets, and rows 18 and 19 go to propgEitherEidt with port2
                        // resets. propgEither is joined first, so rows 16 and 17 always precede
                        // rows 18 and 19 in the output.
                        propgEither.AppendFormat("void {0}_AfterProcess()", val2.ToLower()).AppendLine();
                        propgEither.AppendLine("{");
                        propgEither.AppendLine("\tthis.port1->StPduInit();");
                        propgEither.AppendLine("}");
                    }
                    if (i == 17 && proPgedit.IsChecked == true)
                    {
                        propgEither.AppendFormat("void {0}_AfterProcessError()", val2.ToLower()).AppendLine();
                        propgEither.AppendLine("{");

                        propgEither.AppendLine("\tthis.port1->StPduInit();");

                        propgEither.AppendLine("}");
                    }
                    if (i == 18 && proPgedit.IsChecked == true)
                    {
                        propgEitherEidt.AppendFormat("void {0}_AfterProcess()", val2.ToLower()).AppendLine();
                        propgEitherEidt.AppendLine("{");
                        propgEitherEidt.AppendLine("\tthis.port2->StPduInit();");
                        propgEitherEidt.AppendLine("}");
                    }
                    if (i == 19 && proPgedit.IsChecked == true)
                    {
                        propgEitherEidt.AppendFormat("void {0}_AfterProcessError()", val2.ToLower()).AppendLine();
                        propgEitherEidt.AppendLine("{");

                        propgEitherEidt.AppendLine("\tthis.port2->StPduInit();");

                        propgEitherEidt.AppendLine("}");
                    }
                    if (i == 20 && proPgdel.IsChecked == true)
                    {
                        // Both handlers reset port1. proPgEitherDel is the last builder joined
                        // into the middle part of the output.
                        proPgEitherDel.AppendFormat("void {0}_AfterProcess()", val2.ToLower()).AppendLine();
                        proPgEitherDel.AppendLine("{");
                        proPgEitherDel.AppendLine("\tthis.port1->StPduInit();");
                        proPgEitherDel.AppendLine("}");
                    }
                    if (i == 21 && proPgdel.IsChecked == true)
                    {
                        proPgEitherDel.AppendFormat("void {0}_AfterProcessError()", val2.ToLower()).AppendLine();
                        proPgEitherDel.AppendLine("{");

                        proPgEitherDel.AppendLine("\tthis.port1->StPduInit();");

                        proPgEitherDel.AppendLine("}");
                    }
                    // Each port case ends with a tab-indented send line and a break, so cases
                    // never fall through in the generated switch.
                    portfilesb.Append("\t");
                    // Index {0} is passed but not used by the format string; only val2 appears in
                    // the output line.
                    portfilesb.AppendLine(string.Format("model:app.send({1}, this);", val1, val2));
                    portfilesb.AppendLine("break;");
                    proeither.Append("\t");
                    // PostInvoke receives the name as raw text after only the outer trim and slash
                    // strip. A name with inner spaces, such as "a b", lands in the call unchanged,
                    // with no quoting added.
                    proeither.AppendLine(string.Format("PostInvoke({0});", val2));
                    proeither.AppendLine("break;");


                    // These per-row Send wrappers run after the handler blocks above, so within
                    // one builder each row's plain handler comes before its suffixed handler.
                    if (i == 1 && proPg1.IsChecked == true)
                    {
                        xianfuserb.AppendFormat("void EW45_AfterProcess{0}()", val2.ToUpper()).AppendLine();
                        xianfuserb.AppendLine("{");
                        xianfuserb.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        xianfuserb.AppendLine("}");
                    }
                    if (i == 2 && proPg1.IsChecked == true)
                    {
                        xianfuserERRb.AppendFormat("void EW45_AfterProcessError{0}()", val2.ToUpper()).AppendLine();
                        xianfuserERRb.AppendLine("{");
                        xianfuserERRb.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        xianfuserERRb.AppendLine("}");
                    }
                    if (i==4&&jiekou2.IsChecked==true)
                    {
                        // jiekou2 wrappers use the plain EW_ prefix. With "ab" in row 4 this gives
                        // "void EW_AfterProcessAB()", whose body is "\tApp->Vcr->Send(&AB);".
                        jiekoubuildersb.AppendFormat("void EW_AfterProcess{0}()", val2.ToUpper()).AppendLine();
                        jiekoubuildersb.AppendLine("{");
                        jiekoubuildersb.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        jiekoubuildersb.AppendLine("}");
                    }
                    if (i == 5 && jiekou2.IsChecked == true)
                    {
                        // The row 5 error wrapper goes to its own builder, which is stripped of
                        // trailing line breaks and appended to jiekoubuildersb after the loop. If
                        // row 5 is empty or jiekou2 is unchecked, that builder is empty and
                        // nothing is added.
                        jiekoubuilderERRb.AppendFormat("void EW_AfterProcessError{0}()", val2.ToUpper()).AppendLine();
                        jiekoubuilderERRb.AppendLine("{");
                        jiekoubuilderERRb.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        jiekoubuilderERRb.AppendLine("}");
                    }
                   
                    // Rows 1 and 2 add the same EW45 wrapper text to both xianfuserb and ew45.
                    if (i == 1&&proPg1.IsChecked == true)
                    {
                        // With "abc" in row 1, ew45 gets "void EW45_AfterProcessABC()" with the
                        // body "\tApp->Vcr->Send(&ABC);". The value is upper-cased in both the
                        // function name and the Send argument.
                        ew45.AppendFormat("void EW45_AfterProcess{0}()", val2.ToUpper()).AppendLine();
                        ew45.AppendLine("{");
                        ew45.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew45.AppendLine("}");
                    }
                    if (i == 2 && proPg1.IsChecked == true)
                    {
                        // With proPg1 checked, row 2 adds two functions to ew45 in one pass: the
                        // fixed AfterProcess handler, then this EW45_AfterProcessError wrapper
                        // named from the upper-cased value.
                        ew45.AppendFormat("void EW45_AfterProcessError{0}()", val2.ToUpper()).AppendLine();
                        ew45.AppendLine("{");
                        ew45.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew45.AppendLine("}");
                    }
                    if (i == 4 && proPg2.IsChecked == true)
                    {
                        // The wrapper prefix EWsa205Pg1_ differs from the EWInnerWHsa205Pg1_
                        // prefix of the fixed handlers above, so a fixed function and a suffixed
                        // function in ew1 never share a name.
                        ew1.AppendFormat("void EWsa205Pg1_AfterProcess{0}()", val2.ToUpper()).AppendLine();
                        ew1.AppendLine("{");
                        ew1.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew1.AppendLine("}");
                    }
                    if (i == 5 && proPg2.IsChecked == true)
                    {
                        // With "ab" in row 5 and proPg2 checked, ew1 gets
                        // EWInnerWHsa205Pg1_AfterProcessError and then
                        // EWsa205Pg1_AfterProcessErrorAB, both in the same pass.
                        ew1.AppendFormat("void EWsa205Pg1_AfterProcessError{0}()", val2.ToUpper()).AppendLine();
                        ew1.AppendLine("{");
                        ew1.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew1.AppendLine("}");
                    }
                   
                    if (i == 6 && proPg3.IsChecked == true)
                    {
                        // Here the wrapper keeps the fixed handler's EWPrg1Pg_ prefix and only
                        // appends the upper-cased value. "ab" in row 6 gives
                        // EWPrg1Pg_AfterProcessAB, placed after EWPrg1Pg_AfterProcess.
                        ew2.AppendFormat("void EWPrg1Pg_AfterProcess{0}()", val2.ToUpper()).AppendLine();
                        ew2.AppendLine("{");
                        ew2.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew2.AppendLine("}");
                    }
                    if (i == 7&&proPg3.IsChecked==true)
                    {
                        ew2.AppendFormat("void EWPrg1Pg_AfterProcessError{0}()", val2.ToUpper()).AppendLine();
                        ew2.AppendLine("{");
                        ew2.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        ew2.AppendLine("}");
                    }
                    
                    if (i==12 && propg2eitherfirsthasok.IsChecked == true)
                    {
                        // Rows 12 to 21 name their wrappers from both casings of the value. "Ab"
                        // gives "void ab_AfterProcessAB()" with the body "\tApp->Vcr->Send(&AB);",
                        // right after the plain ab_AfterProcess handler from the same pass.
                        proOD.AppendFormat("void {0}_AfterProcess{1}()", val2.ToLower(),val2.ToUpper()).AppendLine();
                        proOD.AppendLine("{");
                        proOD.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        proOD.AppendLine("}");
                    }
                    if (i == 13 && propg2eitherfirsthasok.IsChecked == true)
                    {
                        // The upper-cased suffix follows "AfterProcessError". "Ab" in row 13 gives
                        // ab_AfterProcessErrorAB, placed after the plain ab_AfterProcessError
                        // handler.
                        proOD.AppendFormat("void {0}_AfterProcessError{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        proOD.AppendLine("{");
                        proOD.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        proOD.AppendLine("}");
                    }
                   
                    
                    if (i == 14 && sharesEither.IsChecked == true)
                    {
                        // shareEither's wrappers send the upper-cased value just as proOD's do.
                        // The two sections differ only in the plain handlers: shareEither's
                        // success body is empty and its error handler resets port2.
                        shareEither.AppendFormat("void {0}_AfterProcess{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        shareEither.AppendLine("{");
                        shareEither.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        shareEither.AppendLine("}");
                    }
                    if (i == 15 && sharesEither.IsChecked == true)
                    {
                        shareEither.AppendFormat("void {0}_AfterProcessError{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        shareEither.AppendLine("{");
                        shareEither.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        shareEither.AppendLine("}");
                    }
                    
                    
                    if (i == 16 && proPgedit.IsChecked == true)
                    {
                        propgEither.AppendFormat("void {0}_AfterProcess{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        propgEither.AppendLine("{");
                        propgEither.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        propgEither.AppendLine("}");
                    }
                    if (i == 17 && proPgedit.IsChecked == true)
                    {
                        propgEither.AppendFormat("void {0}_AfterProcessError{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        propgEither.AppendLine("{");
                        propgEither.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        propgEither.AppendLine("}");
                    }
                    if (i == 18 && proPgedit.IsChecked == true)
                    {
                        // Rows 18 and 19 add their wrappers to propgEitherEidt, not propgEither.
                        // proPgedit's four rows therefore split into two output sections, each
                        // holding two handlers and two wrappers.
                        propgEitherEidt.AppendFormat("void {0}_AfterProcess{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        propgEitherEidt.AppendLine("{");
                        propgEitherEidt.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        propgEitherEidt.AppendLine("}");
                    }
                    if (i == 19 && proPgedit.IsChecked == true)
                    {
                        propgEitherEidt.AppendFormat("void {0}_AfterProcessError{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        propgEitherEidt.AppendLine("{");
                        propgEitherEidt.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        propgEitherEidt.AppendLine("}");
                    }
                    if (i == 20 && proPgdel.IsChecked == true)
                    {
                        // With proPgdel checked and both rows filled, proPgEitherDel holds four
                        // functions. Row 20 gives the plain and suffixed AfterProcess, then row 21
                        // gives the plain and suffixed AfterProcessError.
                        proPgEitherDel.AppendFormat("void {0}_AfterProcess{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        proPgEitherDel.AppendLine("{");
                        proPgEitherDel.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        proPgEitherDel.AppendLine("}");
                    }
                    if (i == 21 && proPgdel.IsChecked == true)
                    {
                        proPgEitherDel.AppendFormat("void {0}_AfterProcessError{1}()", val2.ToLower(), val2.ToUpper()).AppendLine();
                        proPgEitherDel.AppendLine("{");
                        proPgEitherDel.AppendFormat("\tApp->Vcr->Send(&{0});", val2.ToUpper()).AppendLine();
                        proPgEitherDel.AppendLine("}");
                    }
                }
            }
            // Only the error wrappers have their trailing line breaks trimmed, which keeps the
            // joined builder from ending in a blank line.
            jiekoubuildersb.Append(jiekoubuilderERRb.ToString().TrimEnd(new char[] { '\n', '\r' }));
            // The default case is appended once, after all row cases, so it is always the last
            // branch.
            portfilesb.Append("default:");
            // The default resets port1 and breaks. It is written even when no row was accepted, so
            // an empty grid still yields a switch holding only this default.
            proeither.AppendLine("default:");
            proeither.AppendLine("\tthis.port1->StPduInit();");
            proeither.AppendLine("break;");
            // portfilesb received "default:" without a line break, so this text joins it on the
            // same line. The port switch ends with "default:\t\tbreak;" followed by the closing
            // brace.
            portfilesb.AppendLine("\t\tbreak;");
            // Closes the generated switch. The caller-side text has no opening brace before the
            // port cases, so this brace is matched only against the surrounding template.
            portfilesb.Append("}");
            // After this, the builders are joined with fixed text into CompineText in three parts.
            // Many pieces pass through string.Format, so "{{" prints as "{" and "}}}});" as
            // "}});". InitEvtsString and initAppString are concatenated into a format string
            // before it is formatted. Any brace they contain is read as format syntax: doubled
            // braces collapse to one, and a lone brace or a placeholder such as "{0}" throws
            // FormatException.
            proeither.Append("}");
            // The result is one fixed template with the row output placed into it. portfilesb is
            // inserted twice, so every port case appears in two places, and actStay adds an extra
            // extern line.
            CompineText =
                (
                                                string.Format("\t/***之前第二个document UpdateEWPackage(); 之前第三个document 84FormsDefine();***/\r\n") +
                                                string.Format("/***最好保证两个function都是void：不能有参数，function前的static要保持***/\r\n") +
                                                string.Format("//Begin-DoProcess-(文档配置不是公共窗体，从LJTFormtype中选择，保持选项和这里的一样，勿删则删)\r\n") +
                                                string.Format("#define sa205LJT \"sa205LJTsa205\"\r\n") +
                                                string.Format("#define sa205HSLJT \"sa205LJTHSsa205\"\r\n") +
                                                string.Format("#define sa20515rLJT \"LJT-sa20515r\"\r\n") +
                                                string.Format("static void UpdateHeadInfo()\t\r\n") +
                                                string.Format("{{ // 更新了文档表头，宋体对应的参数需要修改{{0}}\r\n") +
                                                string.Format("class Form1LJT : public LJTForm, public LJTForm::LJTFormService\r\n") +
                                                string.Format("{{//委托消息\r\n") +
                                                string.Format("virtual LJTFormPduService *GetPduServiceObj();\r\n") +
                                                string.Format("void OnPduPackageToProcess(const PduPackage *newPdu, LJTFormPduService::enPduPackageToProccessMode e);\r\n") +
                                                string.Format("}};//End-DoProcess-(文档配置不是公共窗体，从LJTFormtype中选择，勿删则删，中间切换自动处理代找到此提示信息的另一个地方)-4\r\n"))

                                                + (
                                                                                                string.Format("sa205DB *preDb;\r\n")+
                                                                                                string.Format("var sa205AppConfigChange = preDb.PP.ip;\r\n")+
                                                                                                string.Format("var sa205AppConfigChange_port = preDb.PP.port;\r\n")+
                                                                                                string.Format("var sa205AppConfigChange_appId = Base::AppID;\r\n")+
                                                                                                string.Format("var sa205AppConfigChange_stationInfo = \"203.0.113.10\";\r\n")+
                                                                                                string.Format("var sa205AppConfigChange_port1 = 7777;\r\n")+
                                                                                                string.Format("var sa205AppConfigChange_port2 = 11111;\r\n")+
                                                                                                string.Format("//[单品种下单]\r\n")+
                                                                                                string.Format("extern actionclass sa47ca0ActGd;\r\n")+
          (this.actStay.IsChecked==true ? string.Format("extern ListViewLayout *sa47ca0Pg3CommonlyListLayout;\r\n//[单品种下单]第6部分常用股\r\n") : ""  )+      string.Format("//[闪电下单]\r\n")+
                                                                                                string.Format("//END系统编辑区域-论坛答案\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                portfilesb.ToString() +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("extern int sa205AppConfigChange_fontsize;\r\n") +
                                                                                                string.Format("//C++绑定区域-绑定控件--开始\r\n") +

                                                                                                string.Format("//node2\r\n") +
                                                                                                string.Format("sa205DB *preDb;\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("//C++绑定区域-绑定控件--结束\r\n") +
                                                                                                string.Format("string node_localip = Yj::CS::GetLocalIP();\r\n") +
                                                                                                string.Format("var sa205AppConfigChange = preDb.PP.ip;\r\n") +
                                                                                                string.Format("var sa205AppConfigChange_port = preDb.PP.port;\r\n") +
                                                                                                string.Format("var sa205AppConfigChange_appId = Base::AppID;\r\n") +
                                                                                                string.Format("var sa205AppConfigChange_stationInfo = \"203.0.113.10\";\r\n") +
                                                                                                string.Format("var sa205AppConfigChange_port1 = 7777;\r\n") +
                                                                                                string.Format("var sa205AppConfigChange_port2 = 11111;\r\n") +
                                                                                                string.Format("//[单品种下单]\r\n") +
                                                                                                string.Format("extern actionclass sa47ca0ActGd;\r\n") +
                                                                                                string.Format("extern ListViewLayout *sa47ca0Pg3CommonlyListLayoutEngineer;\r\n") +
                                                                                                string.Format("//[单品种下单]第6部分常用股\r\n") +
                                                                                                string.Format("//[闪电下单]\r\n") +
                                                                                                string.Format("//END系统编辑区域-论坛答案\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("extern int sa205AppConfigChange_fontsize;\r\n") +
                                                                                                string.Format("//论坛答案\r\n") +
                                                                                                string.Format("//C++绑定区域-绑定控件--开始\r\n") +

                                                                                                string.Format("//node3\r\n") +
                                                                                                string.Format("sa205DB *preDb;\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("//C++绑定区域-绑定控件--结束\r\n") +
                                                                                                string.Format("string node_localip = Yj::CS::GetLocalIP();\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("Sendport *indexport(int index)\r\n") +
                                                                                                string.Format("{{\r\n") +
                                                                                                string.Format("\tswitch (index)\r\n") +
                                                                                                string.Format("\t{{\r\n") +
                                                                                                string.Format("\t\tcase 11111:\r\n") +
                                                                                                string.Format("\t\t\t//app->GetSubsystemObj<UCMessageBox>()->ConfirmCancel(sa205AppConfigChange_aConfirmCancel, UCMessageBoxTitles::tsInformation);\r\n") +
                                                                                                string.Format("\t\t\t//[非公共窗体]PORT[1-9]【不带后缀】\r\n") +
                                                                                                string.Format("\t\t\t\r\n") +
                                                                                                string.Format("{0}", portfilesb) +
                                                                                                string.Format("\t//[非公共窗体]PORT#结束\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("/***最好保证两个function都是void：不能有参数，function前的static要保持***/\r\n") +
                                                                                                // 勾选项生成的声明、分支和处理函数（xianfuserb、xianfuserERRb 的函数 ew45 里已有）
                                                                                                stPrp.ToString() + stPrg.ToString() + stPrgShareinit.ToString() + proeither.ToString() + string.Format("\r\n") + ew45.ToString() + ew1.ToString() + ew2.ToString() + jiekou1.ToString() + jiekou45Verify.ToString() + jiekoubuildersb.ToString() + string.Format("\r\n") + proOD.ToString() + shareEither.ToString() + propgEither.ToString() + propgEitherEidt.ToString() + proPgEitherDel.ToString() +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("//Begin-DoProcess-(文档配置不是公共窗体，从LJTFormtype中选择，保持选项和这里的一样，勿删则删)\r\n") +
                                                                                                string.Format("#define sa205LJT \"sa205LJTsa205\"\r\n") +
                                                                                                string.Format("#define sa205HSLJT \"sa205LJTHSsa205\"\r\n") +
                                                                                                string.Format("#define sa20515rLJT \"LJT-sa20515r\"\r\n") +
                                                                                                string.Format("static void UpdateHeadInfo()\t\r\n") +
                                                                                                string.Format("{{ // 更新了文档表头，宋体对应的参数需要修改{{0}}\r\n") +
                                                                                                string.Format("class Form1LJT : public LJTForm, public LJTForm::LJTFormService\r\n") +
                                                                                                string.Format("{{//委托消息\r\n") +
                                                                                                string.Format("virtual LJTFormPduService *GetPduServiceObj();\r\n") +
                                                                                                string.Format("void OnPduPackageToProcess(const PduPackage *newPdu, LJTFormPduService::enPduPackageToProccessMode e);\r\n") +
                                                                                                string.Format("}};//End-DoProcess-(文档配置不是公共窗体，从LJTFormtype中选择，勿删则删，中间切换自动处理代找到此提示信息的另一个地方)-4\r\n"))
                                                                                                
                                                                                                + (
                                                                                                string.Format("分隔\r\n") +
                                                                                                string.Format("注册-交易初始化-尚未使用\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("添加地址 %InstallPath%Script\\NativeCode\\WeChat_Pendant\\WeChat_Pendant_JiaoYi_Init.script\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("设置本机注册信息 PendantWeChat_Pendant_JiaoYi_Init\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("登记交易初始化小挂件CloseForm\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("void Initialize()\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("{{\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 0 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user1\",\"<password>\",\"21000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 1 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user2\",\"<password>\",\"21000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 2 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user3\",\"<password>\",\"23000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 3 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user4\",\"<password>\",\"23000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 4 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user5\",\"<password>\",\"22000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    RA_AddRequestTransactionParam(Data2, 5 , 0x5920, 0x0000,Base::appid,\"<account-id>\",\"user6\",\"<password>\",\"22000000\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    SI_CreateCoolProgram_SelectClass(data,0,0xff69,0x0094,actList,lCount,200,\"交易迷你窗\",\"\", \"MysqlTrace_DraraLixDed\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    SI_CreateCoolProgram_DefPage(data,0,page{{\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port1=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"port1\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port2=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"port2\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port3=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"port3\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port5=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"port5\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port7=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"port7\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var management=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"management\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var recordRevoke=Yj::Data::FindWCVIndex(\"MysqlTrace_DraraLixDed\",\"recordRevoke\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("}}}});\r\n") +
                                                                                                string.Format("}}\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("#if _debug == 0\r\n") +
                                                                                                string.Format("上线处理2\r\n") +
                                                                                                string.Format("#endif\r\n") + string.Format(@"


[Name]
Name=微信小窗口
[FilesRelation]




[FilesRelation_End]


[Files]
port 1 /Files/mid204_1693066530.script
port 2 /Files/mid205_1693079097.script
port 3 /Files/mid271_1693078990.script
port 4 /Files/mid7130_1688453571.script
port 5 /Files/mid7131_1694058687.script
port 6 /Files/mid7135_1694673793.script
port 7 /Files/mid2017102745_1694058714.script
port 8 /Files/mid2017102744_1677748024.script
port 9 /Files/mid7_0_1677737927.script
[Files_End]".Replace("<","^"))+
((string.Format("分隔\r\n") +
                                                                                                string.Format("申购-保留(2024年1月12日 2.0版)\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("添加地址 %InstallPath%Script\\NativeCode\\WeChat_Pendant\\WeChat_FastShare_DraraLix.script\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("设置本机注册信息 PendantFastShareDraraLix\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("登记一键绑定交易小挂件CloseForm\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                stopPgb.ToString()+
                                                                        (
                                                                                                string.Format("void Initialize()\r\n") +
                                                                                                
                                                                                                string.Format("{{\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    SI_CreateCoolProgram_SelectClass(data,0,0xff69,0x0095,actList,lCount,200,\"微信小窗口\",\"\", \"FastShareDraraLixDefine\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    SI_CreateCoolProgram_DefPage(data,0,page{{\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port1=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port1\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port2=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port2\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port3=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port3\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port4=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port4\");\r\n") +

                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port5=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port5\");\r\n") +
                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port6=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port6\");\r\n") +

                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port7=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port7\");\r\n") +

                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port8=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port8\");\r\n") +

                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    var port9=Yj::Data::FindWCVIndex(\"FastShareDraraLixDefine\",\"port9\");\r\n") +

                                                                                                string.Format("\r\n") +
                                                                                                string.Format("    Send_Msg(_onefastShareDraraLixGd, <TReqHead><PkgType>44</PkgType><StationInfo>{0}</StationInfo><Ver></Ver><ServerPort>{4}</ServerPort><LocalPath></LocalPath></TReqHead>, sa205AppConfigChange_sa205, sa205AppConfigChange_port);\r\n"
                                                                                                .Replace("<", "^"), "<st>host.example</st>", "", "", "", "7777")) +

                                                                                                string.Format("}}}});\r\n") +

                                                                                                string.Format("}}\r\n") +
                                                                        string.Format("#define _onefastShareDraraLixGd 0\r\n") +
                                                                        string.Format("#if _debug == 0\r\n") +
                                                                                                string.Format("上线处理2\r\n") +
                                                                                                string.Format("#endif\r\n") + 

                                                                                                  string.Format(@"unit sa205LJT in '..\NativeCode\WeChatPendangInNativeCode_VS2008\Class1.cs';
procedure TForm1.doProccessAfterConnecterInit(sener: TObject);
begin
//namespace Yj
    //{{
    //    class AppManager
    //    {{
    //        public IAppConfig conf;
    //        public AppManager(IAppConfig _conf)
    //        {{
    //            this.conf = _conf;
    //        }}
    //        public ILJTAppNativeCode code;
    //        public EventRelation evtRelation;
    //        public void initEvts(Action changeTheadApp,Action changeMainApp)
    //        {{
     " + InitEvtsString + @"
                //无风险
                //更新了文档表头，宋体的格式要改
    //        }}
    //        public void InitApps()
    //        {{
    //            string formsType = DB_LJTFormType.FindLJTFormType(this.code.GetLJTFormFileName(), true);
    //            Yj.LocalDb db =new Yj.LocalDb() ;
    //            db.noUseCodeStandard = mPrismApplication.BoolOrg(JYMsgUtils.PrismApplication_gen_var_7046940);// EmptyClass.CS.noUseCodeStandard;
    //            string ip = mPrismApplication.GetSProperty(SPropertyTypes.stImplWorkDir);// EmptyClass.CS.GetSProperty(SPropertyTypes.stImplWorkDir);
    //            System.IO.StreamWriter sw = new System.IO.StreamWriter(ip += @""userdata\LJTAppCommons\Site_Mysql_links.ini"");
    //            sw.WriteLine(""{{\""host\"":\""203.0.113.10\"",\""port\"":"" + JYMsgUtils.PrismApplication_gen_var_920557_port + JYMsgUtils.SerializeObj(port2Ip) + JYMsgUtils.SerializeObj(finalTime) + "",\""userName\"":\""Gateway\"",\""password\"":\""<password>\"",\""db\"":\""Gateway\"",\""timeOut384Ms\"":\""880\"",\""mysqlPort\"":"" + JYMsgUtils.PrismApplication_gen_var_944076_EWInnerQT004 + ""}}"");
    //            sw.Flush();
    //            sw.Close();
    //            Yj.DB_LJTFormType.FindLJTFormType(this.code.GetLJTFormFileName(), true);
    //            db.TableName_REMARK = false;// EmptyClass.CS.TableName_REMARK = false;
    //            db.appConfigChange();//6
    //            if (isChangeCSharpDb)
    //            {{
    //                this.changeTheadApp();
    //            }}
    //           
    //            DB_LJTFormType.FindLJTFormType(this.code.GetLJTFormFileName(), true);
    //           // LoadModeTo4(1);
    // " + initAppString + @"
    //           //[临时]临时用一个内置挂件的FID代替一个新的第三方FID，在内置其实已经用了这个FID，以后改为将来替换新的第三方挂件的FID
    //            //start ShareEx-X620v2.0，setting
    //}}
    //    }}
    //}}
"))));
        }
        
        /// <summary>
        /// Kept as the last generated text until the next Combine clears it.
        /// </summary>
        public string CompineText { get; set; } = "";
        /// <summary>
        /// Cleared on each Combine; the shown code never fills it with anything else.
        /// </summary>
        public string CompineErrorText { get; set; } = "";
        public bool TopMost { get; set; } = true;
        /// <summary>
        /// Holds one "port N path" entry per line and is set by InitTileAndCurrentTemplate. The
        /// literal starts and ends with a line break, so splitting it on newlines yields empty
        /// first and last entries.
        /// </summary>
        public string CurrentTemplate { get; set; }
        /// <summary>
        /// Replaced rather than cleared by OnViewLoaded and InitTileAndCurrentTemplate. Combine
        /// reads the row count, row heights and cells from whichever instance was assigned last,
        /// and throws NullReferenceException if neither has run.
        /// </summary>
        public GridEditor gridEditor { get; set; }  
        /// <summary>
        /// Resets the title, the port template list and the grid. The rows are loaded as
        /// pipe-separated text with one record per line.
        /// </summary>
        private void InitTileAndCurrentTemplate()
        {
            this.Title = "自动组合代码";
            this.CurrentTemplate = @"
port 7 /Files/mid7130_1688453571.script
port 10 /Files/mid7135_1694673793.script
port 1 /Files/mid204_1693066530.script
port 89 /Files/mid205_1693079097.script
port 213 /Files/mid271_1693078990.script
port 0 /Files/mid8_0_1699417800.script
port 98 /Files/mid2017102744_1677748024.script
port 99 /Files/mid7131_1694058687.script
port 15 /Files/mid7_0_1677752313.script
port 926 /Files/mid2017102745_1694058714.script
port 934 /Files/mid9_0_1709414151.script
";
            this.gridEditor = new GridEditor();
            // Each row carries four pipe-separated fields, but Combine reads only the first two
            // cells. The text ends with a line break followed by an empty line.
            this.gridEditor.dataGrid.setRows(@"207|BACD37D8|880|87470b30@@001
9_0|BE1DCA47|800|1e0b602f@@012
22|42B3DF24|880|118b3bea@@017
22|42B3D143|880|86ba66f0@@018
22|42B3D132|880|f03167d9@@021
882|C3797ABE|145|4856fc1d@@003
883|64277039|145|73c87512@@005
xyz|63C1F616|145|7846509@@007
d6ea|B4FC8745|145|ee4c9edc@@010
e903|435936EC|145|b651f2e4@@011
xabc|3C9224FA|145|cbb852a9@@012

");
        }
        /// <summary>
        /// Every read of this property builds a new command.
        /// </summary>
        public DelegateCommand CmdFormatClipBoard
        {
            get
            {
                // Only an execute delegate is given, so Prism's DelegateCommand reports the
                // command as always executable.
                return new DelegateCommand(() => {
                    try
                    {
                        // Any exception from Combine, or from Clipboard.SetText, is shown as a
                        // notification instead of propagating. Clipboard.SetText can throw when
                        // another process holds the clipboard.
                        RaiseCombine();
                    } catch (Exception ex) { this.ShowErrorNotification(ex, "发送数据失败"); }
                    finally
                    {
                        this.SetBusy(false);
                    }
                });
            }
        }
        /// <summary>
        /// Busy is set before Execute so the command's finally block can always clear it, even if
        /// the command throws.
        /// </summary>
        private void ExecuteCmdFormatClipBoard()
        {
            this.SetBusy(true);
            // Reading the property creates a new DelegateCommand. Execute runs the action
            // synchronously on this thread, so busy is already cleared when this line returns.
            CmdFormatClipBoard.Execute();
        }

        #region 窗口的内容
        /// <summary>
        /// 生成的文件，每个一行
        /// </summary>
        public System.Collections.Generic.IList<FileInfomation> Files { get; set; } = new System.Collections.Generic.List<FileInfomation>();

        /// <summary>
        /// 并入事件初始化的内容
        /// </summary>
        public string InitEvtsString { get; set; } = "";

        /// <summary>
        /// 并入程序初始化的内容
        /// </summary>
        public string initAppString { get; set; } = "";

        // 窗口上的选项，由窗口交给视图模型
        internal System.Windows.Controls.CheckBox proPg1 { get; set; }
        /// <summary>
        /// IsChecked is a nullable bool, and comparing it with true makes an indeterminate checkbox
        /// act as unchecked. Each checkbox is read only when an accepted row reaches its index.
        /// proPg2 gates rows 4 and 5 and feeds ew1.
        /// </summary>
        internal System.Windows.Controls.CheckBox proPg2 { get; set; }
        /// <summary>
        /// Gates rows 6 and 7 and feeds ew2.
        /// </summary>
        internal System.Windows.Controls.CheckBox proPg3 { get; set; }
        /// <summary>
        /// Read only inside the row 2 block under proPg1, so it has no effect unless proPg1 is
        /// checked and row 2 has both cells filled.
        /// </summary>
        internal System.Windows.Controls.CheckBox listBox45 { get; set; }
        /// <summary>
        /// Gates rows 8 and 9 and feeds jiekou1.
        /// </summary>
        internal System.Windows.Controls.CheckBox jiekou1page { get; set; }
        /// <summary>
        /// Gates rows 4 and 5 for the EW_ wrappers, independently of proPg2.
        /// </summary>
        internal System.Windows.Controls.CheckBox jiekou2 { get; set; }
        /// <summary>
        /// Gates rows 10 and 11 and feeds jiekou45Verify.
        /// </summary>
        internal System.Windows.Controls.CheckBox jiekouverifypage { get; set; }
        /// <summary>
        /// Gates rows 12 and 13 and feeds proOD.
        /// </summary>
        internal System.Windows.Controls.CheckBox propg2eitherfirsthasok { get; set; }
        /// <summary>
        /// Gates rows 14 and 15 and feeds shareEither.
        /// </summary>
        internal System.Windows.Controls.CheckBox sharesEither { get; set; }
        /// <summary>
        /// The one checkbox that gates four rows, 16 to 19, split across propgEither and
        /// propgEitherEidt.
        /// </summary>
        internal System.Windows.Controls.CheckBox proPgedit { get; set; }
        /// <summary>
        /// Gates rows 20 and 21 and feeds proPgEitherDel.
        /// </summary>
        internal System.Windows.Controls.CheckBox proPgdel { get; set; }
        /// <summary>
        /// Unlike the other checkboxes, this one is read on every Combine, even with an empty grid,
        /// so it must be assigned before the first run. It adds its extern line only to the first
        /// copy of the header lines, not to the second.
        /// </summary>
        internal System.Windows.Controls.CheckBox actStay { get; set; }
        #endregion
       
    }
}
