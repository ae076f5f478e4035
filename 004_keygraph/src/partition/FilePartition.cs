/*
 * Splits a comma-separated input file into partitionnum groups of lines by how many distinct words
 * each line keeps. StartAnalyze reads every line, drops words that are on the WordManage delete
 * list, and records the remaining word count against the line's position. It then picks a
 * word-count threshold for each part. Save copies each part's original lines into its own
 * Shift_JIS CSV file and fills FileList. The order of calls is SetWordManage and SetPara, then
 * StartAnalyze, then Save; SetBackGroundWorker is optional and adds progress reports.
 */
using System;
using System.Collections;
using MyLib;
using MyLib.File;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

namespace keygraph.partition
{
    public class FilePartition
    {
        /// <summary>
        /// StartAnalyze reads DeleteWordList from it, so SetWordManage must come first.
        /// </summary>
        WordManage wordManage;

        ArrayList basketList;
        /// <summary>
        /// One list of line positions per part. It runs parallel to partitionInfoList, whose labels
        /// such as "2-3_5" become part of the output file names.
        /// </summary>
        List<List<int>> partitionList;
        int partitionnum;

        private bool execute = false;

        ArrayList fileList;

        List<string> partitionInfoList;
        string inputFile;

        /// <summary>
        /// When true, each part holds every line up to its threshold; when false, it holds only
        /// lines above the previous part's threshold.
        /// </summary>
        bool kassan;
        string outputfolder;
        string outputname;

        BackgroundWorker backGroundWorker;

        public FilePartition()
        {
            basketList = new ArrayList();
            partitionList = new List<List<int>>();
            partitionInfoList = new List<string>();
            fileList = new ArrayList();
        }

        public void SetWordManage(WordManage wm)
        {
            this.wordManage = wm;
        }


        public void SetPara(string inputFileName, int partitionNum, bool kassanflag, string outputFolder, string outputName)
        {
            this.inputFile = inputFileName;
            this.partitionnum = partitionNum;
            this.kassan = kassanflag;
            this.outputfolder = outputFolder;
            this.outputname = outputName;
        }

        public void StartAnalyze()
        {
            //分割関係変数
            ListWithSortKey<int, int> lwsk;
            FileReadLine frl;
            List<string> row;
            int rnum;


            List<string> deleteList;
            lwsk = new ListWithSortKey<int, int>();
            frl = new FileReadLine(inputFile);
            row = new List<string>();
            rnum = 0;

            deleteList = new List<string>(wordManage.DeleteWordList.ToArray());

            while (frl.ExistNextLine())
            {
                row.Clear();
                string[] sts;

                string w = frl.ReadLine();

                sts = w.Split(new char[] { ',' });

                foreach (string item in sts)

                {
                    // Only the matching field is skipped; the rest of the line is kept, and empty
                    // fields from adjacent commas are skipped too.
                    if (deleteList != null && deleteList.Contains(item))
                    {//なし（単語ごと削除）が選択されており、文が削除対象を含んでいたらなにもしない
                    }
                    else {
                        if (item.Length > 0)
                        {
                            row.Add(item);
                        }
                    }
                }

                row = ArrayListLib.OverlapToSingle<string>(row);

                // A line left with no words gets no entry, but rnum still advances. Each stored
                // value therefore stays the line's position in the input file, which Save passes
                // to FileRandomReadLine.
                if (row.Count > 0)
                {
                    lwsk.Add(row.Count, rnum);
                }
                    if (backGroundWorker != null)
                    {
                        backGroundWorker.ReportProgress(frl.ReadPercent, "読み込み中");
                    }
                
                rnum++; 
            }
            frl.Close();
            
            lwsk.Sort();

            partitionList.Clear();
            partitionInfoList.Clear();
            List<int> prevList = new List<int>();
            int lastnum = 0;
            int parnum = partitionnum;

            for (int k = 1; k <= partitionnum; k ++)
            {
                // This picks the last row index of slice k after sorting by word count. For
                // example, with 10 rows and 3 parts the indices are 2, 5 and 9. If there are fewer
                // kept rows than partitionnum, the first index can be -1; that part takes key 0
                // and so no rows.
                int rowdatanum = (k * lwsk.Count / parnum)-1;
                int key = rowdatanum < 0 ? 0 : lwsk.GetKey(rowdatanum);

                // Several thresholds can land on the same word count. The part then shares the
                // previous list object, and the "(same)" label gives it a separate output file
                // with the same lines.
                if (key == lastnum)
                {//前回と同じキー値だった場合、前回の値をそのまま使う
                    partitionList.Add(prevList);
                    partitionInfoList.Add(k + "-" + parnum + "_" + key+ "(same)");
                    continue;
                }

                List<int> list = new List<int>();
                // Example: sorted counts 1,1,2,2,3,3,3,4,5,6 in 3 parts give thresholds 2, 3 and
                // 6. The parts get 4, 3 and 3 lines without kassan, or 4, 7 and 10 lines with it.
                // Counts are at least 1, so the first part, with lastnum 0, takes every line up to
                // its threshold.
                foreach (ListWithSortKey<int,int>.Basket<int,int> bl in lwsk.BasketCollection)
                {
                    if ( bl.sortkey <= key)
                    {//今参照しているキー値より小さかったら
                        if (kassan)
                        {//累積ならどんどんはいる
                            list.Add(bl.val);
                        }
                        else
                        {//累積でなかったら前回のキー値より高い時のみ
                            if (bl.sortkey > lastnum)
                            {
                                list.Add(bl.val);
                            }
                        }
                    }
                }
                
                partitionList.Add(list);

                partitionInfoList.Add(k + "-" + parnum + "_" + key );

                lastnum = key;
                prevList = list;
            }

            execute = true;
        }

        public void Save()
        {
            bool allSave = false;
            fileList.Clear();

            FileRandomReadLine frrl = new FileRandomReadLine(inputFile);
            for (int i = 0; i < partitionList.Count; i++)
            {
                string outputfname;
                // For example, folder out, name part and label 2-3_5 give out\part2-3_5.csv.
                outputfname = outputfolder + "\\" + outputname + partitionInfoList[i] + ".csv";

                if (!allSave)
                {
                    // The first existing file prompts the user. Yes overwrites it and all later
                    // files without asking again. No stops the loop, so files already written stay
                    // and FileList lists only those.
                    if (System.IO.File.Exists(outputfname))
                    {
                        if (MessageBox.Show("すでにファイルがあります。すべて上書きしますか？\n" + outputfname, "選択", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            allSave = true;
                        }
                        else
                        {
                            //処理中断
                            break;
                        }
                    }
                }

                fileList.Add(outputfname);

                if (backGroundWorker != null)
                {
                    // Reports progress before each part is written, so with 4 parts the values are
                    // 0, 25, 50 and 75.
                    backGroundWorker.ReportProgress(i * 100 / (partitionList.Count), "分割中");
                }
                StreamWriter sw = new StreamWriter(outputfname, false, Encoding.GetEncoding("Shift_JIS"));
                
                // Lines are written in the order the part's list holds them, which follows
                // BasketCollection order from StartAnalyze.
                foreach (int num in partitionList[i])
                {
                    sw.WriteLine(frrl.ReadLine(num));
                }

                sw.Close();
            }
        }


        public void SetBackGroundWorker(BackgroundWorker bgw)
        {
            this.backGroundWorker = bgw;
        }

        public ArrayList FileList
        {
            get
            {
                return this.fileList;
            }
        }
    }
}
