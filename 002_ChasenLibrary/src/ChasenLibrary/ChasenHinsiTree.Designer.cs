using System.Collections.Generic;
using System.Windows.Forms;


namespace ChasenLibrary
{
    public class ChasenHinsiTree : UserControl
    {

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private bool doingCheck = false;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード




        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.PathSeparator = "-";
            this.treeView1.Size = new System.Drawing.Size(366, 199);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
            // 
            // ChasenHinsiTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView1);
            this.Name = "ChasenHinsiTree";
            this.Size = new System.Drawing.Size(366, 199);
            this.ResumeLayout(false);

        }

        #endregion

        private TreeView treeView1;
        private Dictionary<string, TreeNode> nodeDictionary = new Dictionary<string, TreeNode>();

        public ChasenHinsiTree() {

            InitializeComponent();
            CreateTree();

        }

        private void CreateTree() {

            treeView1.CheckBoxes = true;

            nodeDictionary.Clear();

            TreeNode t_tmp;
            string[] array;
            TreeNodeCollection tc_tmp= treeView1.Nodes;



            foreach (string hinsi in MyLib.String.String2Lines(ChasenResource.HinsiTextFile)) {

                array = hinsi.Split('-');

                tc_tmp = treeView1.Nodes;

                foreach (string str in array) {

                    TreeNode[] treenodes = tc_tmp.Find(str, true);
                    if (treenodes.Length > 0) {
                        t_tmp = treenodes[0];
                        tc_tmp = t_tmp.Nodes;
                    }
                    else {
                        TreeNode tn_t = new TreeNode(str);
                        tc_tmp.Add(tn_t);
                        t_tmp = tn_t;
                        tc_tmp = t_tmp.Nodes;

                        tn_t.Name = str;
                        nodeDictionary.Add(tn_t.FullPath, tn_t);


                    }
                }



            }

        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e) {

        }

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e) {

            TreeNode tn = e.Node;

            if (tn != null) {
                if (!tn.Checked) {
                    if (!doingCheck) {
                        doingCheck = true;
                        ParentCheck(tn);
                        doingCheck = false;
                    }
                }

            }

        }

        private void ChildrenCheck(TreeNode node, bool check) {

            TreeNode temp_node = node.FirstNode;
            for (int i = 0; i < node.GetNodeCount(false); i++) {
                //子をたどっていく
                temp_node.Checked = check;
                this.ChildrenCheck(temp_node, check);
                //子
                temp_node = temp_node.NextNode;
            }
        }

        private void ParentCheck(TreeNode node) {

            TreeNode temp_node = node.Parent;
            if (temp_node != null) {
                temp_node.Checked = false;
                temp_node = temp_node.Parent;
                if (temp_node != null) {
                    temp_node.Checked = false;
                    temp_node = temp_node.Parent;
                    if (temp_node != null) {
                        temp_node.Checked = false;
                        temp_node = temp_node.Parent;
                        if (temp_node != null) {
                            temp_node.Checked = false;
                        }
                    }
                }
            }

        }

        private void treeView1_Click(object sender, System.EventArgs e) {

            TreeNode tn = treeView1.SelectedNode;

            if (tn != null) {
                if (!tn.Checked) {
                    if (!doingCheck) {
                        doingCheck = true;
                        ParentCheck(tn);
                        doingCheck = false;
                    }
                }

            }

        }

        /// <summary>
        /// 品詞を選択する
        /// </summary>
        /// <param name="list"></param>
        public void SetUseHinsi(List<string> list) {

            foreach(string t_str in list){
                if(nodeDictionary.ContainsKey(t_str)){
                    nodeDictionary[t_str].Checked=true;
                }
            }

        }

        /// <summary>
        /// 選択された品詞のリストを与える。
        /// </summary>
        /// <returns></returns>
        public List<string> GetUseHinsiList() {

            List<string> result = new List<string>();

            foreach (TreeNode t_tn in nodeDictionary.Values) {

                if (t_tn.Checked) {
                    result.Add(t_tn.FullPath);
                }

            }

            return result;
        }


    }
}
