/*
 * Loads, checks and keeps image files keyed by item name, in one shared instance that GetInstance
 * returns. Entries come from a comma list file (InputData), a recursive folder scan (FolderInput)
 * or direct AddImageSet calls. All of these paths go through AddImageSet, which builds an
 * ImageData and validates it. Only then does it store the entry in the item-keyed Hashtable and
 * add a matching row to the DataSet table. Problems never throw from these paths; they are
 * appended to the error text, which callers read through ErrText and reset with ErrClear or
 * AllClear. Save writes the entries back in a format that InputData can read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;



namespace KeyGraph.NodeImage
{
    public class ImageSet
    {
        /// <summary>
        /// Holds the single table built by CreateTable; its rows mirror the entries added through
        /// AddImageSet and are exposed through the DataSet property.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Maps item name to ImageData and is the store every lookup uses; its keys are unique
        /// because AddImageSet refuses repeats.
        /// </summary>
        Hashtable itemimageTable;
        /// <summary>
        /// Collects one message per problem, each ending in CRLF, until ErrClear or AllClear
        /// empties it.
        /// </summary>
        StringBuilder err_text;

        /// <summary>
        /// Built when the type initializes, so init runs once and every GetInstance caller shares
        /// the same table, DataSet and error text.
        /// </summary>
        static ImageSet instance = new ImageSet();

        private ImageSet()
        {
            this.init();
        }

        public static ImageSet GetInstance()
        {
            return instance;
        }

        private void init()
        {
            ds = new DataSet();
            itemimageTable = new Hashtable();
            this.err_text = new StringBuilder();
            CreateTable();
        }

        public void ErrClear()
        {
            err_text.Length = 0;
        }

        public string ErrText
        {
            get
            {
                return this.err_text.ToString();
            }
        }

        public bool ContainsItem(string item)
        {
            return itemimageTable.ContainsKey(item);
        }

        /// <summary>
        /// Hashtable keys and values come back in no fixed order, and enumerating them while
        /// AddImageSet or Remove changes the table throws.
        /// </summary>
        public System.Collections.ICollection ImageCollection
        {
            get
            {
                return itemimageTable.Values;
            }
        }

        public System.Collections.ICollection ItemCollection
        {
            get
            {
                return itemimageTable.Keys;
            }
        }

        /// <summary>
        /// Returns null both when the item is absent and when its stored value is not an ImageData.
        /// </summary>
        public ImageData GetImageData(string item)
        {
            if (this.ContainsItem(item))
            {
                object data = itemimageTable[item];
                if (data is ImageData)
                {
                    return (ImageData)data;
                }
            }
            return null;
        }

        public DataSet DataSet
        {
            get
            {
                return this.ds;
            }
        }

        /// <summary>
        /// All three columns are non-unique strings; duplicate items are kept out by the Hashtable
        /// check in AddImageSet, not by the table.
        /// </summary>
        private void CreateTable()
        {
            DataTable table = new DataTable("アイテム画像対応表");

            DataColumn column;

            //ItemName
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "アイテム名";
            column.AutoIncrement = false;
            column.Caption = "ItemName";
            column.ReadOnly = false;
            column.Unique = false;
            // カラムをデータテーブルに加える
            table.Columns.Add(column);

            //Folder Name
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "フォルダ名";
            column.AutoIncrement = false;
            column.Caption = "";
            column.ReadOnly = false;
            column.Unique = false;
            // カラムをデータテーブルに加える
            table.Columns.Add(column);


            //File Name
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "ファイル名";
            column.AutoIncrement = false;
            column.Caption = "";
            column.ReadOnly = false;
            column.Unique = false;
            // カラムをデータテーブルに加える
            table.Columns.Add(column);

            ds.Tables.Add(table);
        }

        private void InputTable(ImageData imageD)
        {
            DataRow row;
            row = ds.Tables["アイテム画像対応表"].NewRow();

            row["アイテム名"] = imageD.ItemName;
            row["フォルダ名"] = imageD.Path;
            row["ファイル名"] = imageD.FileName;
            ds.Tables["アイテム画像対応表"].Rows.Add(row);
        }


        /// <summary>
        /// Each line is read as item,file, and any further fields are ignored; a line with no
        /// comma, including an empty one, is skipped. A relative file resolves against the list
        /// file's folder: a line "x,sub\a.png" in C:\data\list.csv yields folder C:\data and name
        /// sub\a.png.
        /// </summary>
        public void InputData(string filename)
        {
            if (!File.Exists(filename))
            {
                this.err_text.Append("「" + filename + "」は存在しません");
                this.err_text.Append("\r\n");
                // A missing list file adds one error line and loads nothing.
                return;
            }

            string folder = Path.GetDirectoryName(filename);

            //ファイルを開く
            System.IO.StreamReader sr =
                new System.IO.StreamReader(
                    filename, System.Text.Encoding.GetEncoding("Shift_JIS"));

            string line = "";

            while (sr.Peek() != -1)
            {
                line = sr.ReadLine();
                string[] ss;
                ss = line.Split(',');

                if (ss.Length > 1)
                {
                    this.AddImageSet(ss[0], ss[1], folder);
                }
            }

            sr.Close();
        }

        /// <summary>
        /// The first registration of an item wins, and a later one only adds an error line. An
        /// entry that passes ImageDataCheck is added to both the Hashtable and the table, which
        /// keeps them in step.
        /// </summary>
        public void AddImageSet(string item, string file, string path)
        {
            ImageData imageD;
            //登録されているか
            if (itemimageTable.ContainsKey(item))
            {
                //されていたら、もう一回登録できないよ
                this.err_text.Append("「" + item + "," + file + "」は重複しました。登録されません");
                this.err_text.Append("\r\n");
            }
            else
            {
                imageD = CreateImageData(item, file, path);
                if (ImageDataCheck(imageD))
                {
                    itemimageTable.Add(item, imageD);
                    InputTable(imageD);
                }
            }
        }

        /// <summary>
        /// Passes an empty base path, so a relative fullfilename keeps an empty folder in its
        /// ImageData.
        /// </summary>
        public void AddImageSet(string item, string fullfilename)
        {
            AddImageSet(item,fullfilename,"");
        }


        /// <summary>
        /// A rooted filename supplies its own folder and basePath is ignored: file C:\img\a.png
        /// with base D:\list gives folder C:\img and name a.png.
        /// </summary>
        private ImageData CreateImageData(string item, string filename, string basePath)
        {
            string path = "";
            string fname = "";

            if (Path.IsPathRooted(filename))
            {
                path = Path.GetDirectoryName(filename);
                fname = Path.GetFileName(filename);
            }
            else
            {
                path = basePath;
                fname = filename;
            }

            return new ImageData(item, path, fname);
        }

        /// <summary>
        /// True only when ExistFile is true and Image is non-null; each failure adds one error line
        /// naming FullFileName.
        /// </summary>
        private bool ImageDataCheck(ImageData imageD)
        {
            bool possible = false;
            if (!imageD.ExistFile)
            {
                this.err_text.Append("「" + imageD.FullFileName + "」のファイルは存在しません");
                this.err_text.Append("\r\n");
            }
            else
            {
                if (imageD.Image == null)
                {
                    this.err_text.Append("「" + imageD.FullFileName + "」のファイルの形式がおかしいです");
                    this.err_text.Append("\r\n");
                }
                else
                {
                    possible = true;
                }
            }
            return possible;
            
        }

        /// <summary>
        /// Overwrites the file in Shift_JIS with one item,FullFileName, line per entry. When that
        /// name is rooted, InputData reading it back takes each folder from the name itself rather
        /// than from the list's folder.
        /// </summary>
        public void Save(string filename)
        {

            StringBuilder sb = new StringBuilder();
            foreach (ImageData imageD in itemimageTable.Values)
            {
                sb.Append(imageD.ItemName);
                sb.Append(",");
                sb.Append(imageD.FullFileName);
                sb.Append(",\r\n");
            }


            //ファイルに書き出す
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filename, false, System.Text.Encoding.GetEncoding("Shift_JIS"));
            writer.Write(sb.ToString());
            writer.Close();
        }

        public void FolderInput(string path)
        {
            // Compared against the lowercased extension, so ".PNG" matches while ".jpeg" does not.
            string trueFileList = ".jpg,.bmp,.png";

            ArrayList al = new ArrayList(trueFileList.Split(new char[] { ',' }));


            // 走査するディレクトリのパス（完全パスで、末尾の区切り文字なし）
            string basePath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            // スタック
            Stack ds = new Stack();

            // ディレクトリパスをスタックに入れる
            ds.Push(path);	// 走査するディレクトリ

            // スタックが0個になるまで繰り返し
            while (ds.Count > 0)
            {
                // スタックからディレクトリパスを取り出す
                string _path = (string)ds.Pop();
                // 1つのディレクトリの情報を取得
                DirectoryInfo di = new DirectoryInfo(_path);

                // ディレクトリ内のファイルを処理
                foreach (FileInfo fi in di.GetFiles("*.*"))
                {
                    if (al.Contains(fi.Extension.ToLower()))
                    {
                        // The item name is the path relative to the scanned folder, for example
                        // "sub\a.png" ("sub/a.png" on Linux). Two files in different folders therefore do not collide.
                        string itemName = fi.FullName.Replace(
                            basePath + Path.DirectorySeparatorChar, "");
                        // Missing or unreadable images and repeated relative names only add error
                        // lines through AddImageSet; the scan goes on.
                        this.AddImageSet(itemName, fi.FullName, fi.DirectoryName);
                    }
                }

                // ディレクトリ内のディレクトリを処理し、スタックに入れる
                foreach (DirectoryInfo di2 in di.GetDirectories())
                {
                    ds.Push(di2.FullName);
                }
            }



        }

        /// <summary>
        /// Disposes every ImageData before dropping it, then empties the table rows while keeping
        /// the columns, and clears the error text. The instance stays usable.
        /// </summary>
        public void AllClear()
        {
            foreach (ImageData imageD in itemimageTable.Values)
            {
                imageD.Dispose();
            }
            itemimageTable.Clear();

            ds.Tables["アイテム画像対応表"].Clear();
            this.ErrClear();
        }


        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="item"></param>
        public void Remove(string item)
        {
            // Only the Hashtable changes here; the table keeps the item's row until ReBiuldTable
            // or AllClear runs.
            ImageData imageD = this.GetImageData(item);
            if (imageD != null)
            {
                imageD.Dispose();
                itemimageTable.Remove(item);
            }
        }

        /// <summary>
        /// Refills the table from the Hashtable, so row order follows Hashtable enumeration, not
        /// insertion order.
        /// </summary>
        public void ReBiuldTable()
        {
            ds.Tables["アイテム画像対応表"].Clear();
            foreach (ImageData imageD in itemimageTable.Values)
            {
                this.InputTable(imageD);
            }
        }
    }
}
