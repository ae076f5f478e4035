/*
 * Lays out a keyword graph with springs: AddKGA merges the black and red nodes of a
 * KeyGraphAnalyze by name into KamisibaiNode objects and rebuilds the black and red links between
 * those merged nodes, dropping duplicates. CalculateStart first calls GetLayout, then runs 70
 * damped passes in three phases, then calls ReLayout. Each pass re-centres the graph, applies link
 * attraction, then repulsion between every pair of nodes, and then pulls nodes back inside a
 * 30-pixel margin. ReoulsiveOnlyStart runs 10 repulsion-only passes instead. SetSize must be
 * called before any layout, because centring and border checks use Width and Height, which are 0
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph.kamisibai
{
    /// <summary>
    /// バネによるグラフ作成のクラス
    /// </summary>
    public class KamisibaNodes
    {
        /// <summary>
        /// プログレスバー
        /// </summary>
        public  ProgressBar ProgresBar;
        /// <summary>
        /// Optional; when set, ProgresCountAdd reports progress through it, so the worker must have
        /// progress reporting enabled.
        /// </summary>
        public System.ComponentModel.BackgroundWorker backgroundWorker;

        /// <summary>
        /// プログレスバーの初期化
        /// </summary>
        private void ProgresReset()
        {
            if (ProgresBar != null)
            {
                // The maximum of 70 matches the 20 + 30 + 20 damped passes that CalculateStart
                // runs.
                ProgresBar.Maximum = 70;
                ProgresBar.Minimum = 0;
                ProgresBar.Step = 1;
                ProgresBar.Value = 0;
            }
			
        }
        /// <summary>
        /// プログレスバーカウントアップ
        /// </summary>
        private void ProgresCountAdd()
        {
            if (backgroundWorker != null)
            {
                // Percent is count*100/70 in integer arithmetic, reported before the increment, so
                // the 70 passes of one CalculateStart report 0, 1, 2, up to 98 (count 69 gives
                // 6900/70 = 98).
                backgroundWorker.ReportProgress((count*100)/70);
                count++;
            }
        }

        /// <summary>
        /// プログレスバーのカウンタ
        /// </summary>
        private int count = 0;

        /// <summary>
        /// ノードテーブル
        /// </summary>
        private Dictionary<string, KamisibaiNode> nodeTable;
        /// <summary>
        /// リンクリスト
        /// </summary>
        private List<ItemLink> linkList;
        /// <summary>
        /// 幅
        /// </summary>
        private int Width;
        /// <summary>
        /// 高さ
        /// </summary>
        private int Height;

        /// <summary>
        /// 黒リンクのばねの力の強さ
        /// </summary>
        public int BlackLinkAttractivePower = 150;
        /// <summary>
        /// 赤リンクのばねの力の強さ
        /// </summary>
        public int RedLinkAttractivePower = 120;
        /// <summary>
        /// 反発力の強さ
        /// </summary>
        public int ReoulsivePower = 90;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KamisibaNodes()
        {
            nodeTable = new Dictionary<string, KamisibaiNode>();
            linkList = new List<ItemLink>();
            
        }

        /// <summary>
        /// kgaの登録
        /// </summary>
        /// <param name="kga">KeyGraphAnalyze</param>
        public void AddKGA(KeyGraphAnalyze kga)
        {
            // Nodes must be registered before links, because AddLink looks up both link ends by
            // name in nodeTable and would throw KeyNotFoundException for a missing name.
            foreach (ItemNode item in kga.Nodes.BlackRedNodeList)
            {
                AddNode(item);
            }
            foreach (ItemLink item in kga.Links.BlackLinkList)	
            {
                AddLink(item);
            }
            foreach (ItemLink item in kga.Links.RedLinkList)	
            {
                AddLink(item);
            }
        }

        /// <summary>
        /// 幅と高さの登録
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public void SetSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// リスト等のクリア
        /// </summary>
        public void Clear()
        {
            nodeTable.Clear();
            linkList.Clear();
        }

        /// <summary>
        /// ノードを追加
        /// </summary>
        /// <param name="node">itemNode</param>
        private void AddNode(ItemNode node)
        {
            KamisibaiNode kn;
            // ItemNodes with the same Name are collected into one KamisibaiNode, so a keyword in
            // both the black and red lists becomes a single graph node.
            if (nodeTable.ContainsKey(node.Name))
            {
                kn = nodeTable[node.Name];
                kn.Add(node);
            }
            else
            {
                kn = new KamisibaiNode(node.Name);
                kn.Add(node);
                nodeTable.Add(node.Name, kn);
            }
        }
        /// <summary>
        /// リンクを追加
        /// </summary>
        /// <param name="link">ItemLink</param>
        private void AddLink(ItemLink link)
        {
            // The link is rebuilt between the merged nodes, so duplicate checks and forces act on
            // the shared KamisibaiNode objects and not on the source ItemNodes.
            ItemLink itemLink = new ItemLink(nodeTable[link.Item1.Name], nodeTable[link.Item2.Name]);
            itemLink.IsSingleLink = link.IsSingleLink;
            itemLink.IsRedLink = link.IsRedLink;
            itemLink.IsBlacklink = link.IsBlacklink;

            //重複確認
            bool isNewLink=true;
            foreach (ItemLink linkItem in linkList)
            {
                // Only the same ends in the same order count as a duplicate; a link from B to A is
                // kept alongside one from A to B.
                if (ReferenceEquals(linkItem.Item1, itemLink.Item1) && ReferenceEquals(linkItem.Item2, itemLink.Item2))
                {
                    isNewLink = false;
                    // If the two colours differ, in either insertion order, the stored link ends
                    // up black and not red; its IsSingleLink flag stays as first inserted.
                    if(linkItem.IsBlacklink != itemLink.IsBlacklink )
                    {//赤リンクとして挿入された黒リンクは黒リンクとして処理する
                        linkItem.IsBlacklink = true;
                        linkItem.IsRedLink = false ;
                    }
                    
                    break;
                }
            }

            if (isNewLink)
            {
                linkList.Add(itemLink);
            }
        }

        /// <summary>
        /// 自分についているPointの再レイアウトをする
        /// </summary>
        private void ReLayout()
        {
            foreach (KamisibaiNode kn in nodeTable.Values)
            {
                kn.PointChange();
            }
        }
        /// <summary>
        /// 自分についてるPointに、現在値を入れる
        /// </summary>
        private void GetLayout()
        {
            foreach (KamisibaiNode kn in nodeTable.Values)
            {
                kn.PointAvg();
            }
        }

        /// <summary>
        /// このクラスを使った、Spring計算のスタート位置
        /// </summary>
        public void CalculateStart()
        {

            // The three phases start strong and weaken: keisu 1.5 over 20 passes, 0.8 over 30, and
            // 0.2 over 20. GetLayout runs PointAvg on every node first, and ReLayout runs
            // PointChange on every node at the end.
            GetLayout();
            SpringCalculateRepeatWithGensui(20, 1.5f);
            SpringCalculateRepeatWithGensui(30, 0.8f );
            SpringCalculateRepeatWithGensui(20, 0.2f);
            ReLayout();
        }

        /// <summary>
        /// このクラスを使ったKGの作成（反発力のみ）
        /// </summary>
        public void ReoulsiveOnlyStart()
        {
            GetLayout();
            ReoulsiveCalculate(10);//一応10回（
            ReLayout();
        }
        /// <summary>
        /// 反発力のみの計算
        /// </summary>
        /// <param name="count">計算回数</param>
        private void ReoulsiveCalculate(int count)
        {
            // The parameter count hides the progress field count, and this loop reports no
            // progress.
            for (int i = 0; i < count; i++)
            {
                // With keisu 0 the centring is a pure translation of the centroid to the middle of
                // the area, with no outward push.
                CenterConvert(0);
                foreach (KamisibaiNode node in nodeTable.Values)
                {
                    // Every ordered pair is visited, so each pair of distinct nodes gets repulsion
                    // applied once from each side.
                    foreach (ItemNode target in nodeTable.Values)
                    {
                        if (!node.Equals(target))
                        {
                            Spring.ReoulsiveByPointDiff(node, target, this.ReoulsivePower);
                        }
                    }
                }
                foreach (KamisibaiNode node in nodeTable.Values)
                {
                    node.SetPoint();
                }
                BorderJudgment();
            }
        }

        /// <summary>
        /// 重力を減らしながらの計算
        /// </summary>
        /// <param name="count">繰り返し回数</param>
        /// <param name="keisu">定数</param>
        public void SpringCalculateRepeatWithGensui(int count, float keisu)
        {//重力がだんだん減ってくる
            float gensui = 1f;
            for (int i = 0; i < count; i++)
            {
                // The damping falls linearly within a phase: with count 20 and keisu 1.5, i = 0
                // gives 1.01*1.5 = 1.515 and i = 19 gives (1.01 - 0.95)*1.5 = 0.09. The division
                // is done in double, because i is cast before dividing.
                gensui = (float)(1.01 - (double)i / count) * keisu;
                SpringCalculateWithGensui(gensui);
                ProgresCountAdd();
            }
        }

        /// <summary>
        /// 重力減少Springの計算
        /// </summary>
        private void SpringCalculateWithGensui(float gensui)
        {
            //アトラクティブ 
            CenterConvert(gensui*2);
            
            // The centring just before this loop also pushes every node outward from the centroid
            // by twice the damping, which spreads the graph more in early passes.
            foreach (ItemLink item in linkList)
            {
                // Black links use BlackLinkAttractivePower whether or not they are single links;
                // all other links use RedLinkAttractivePower.
                if (item.IsBlacklink)
                {
                    if (item.IsSingleLink)
                    {
                        Spring.AttractiveByPointDiff(item.Item1, item.Item2, BlackLinkAttractivePower, gensui);
                    }
                    else
                    {
                        Spring.AttractiveByPointDiff(item.Item1, item.Item2, BlackLinkAttractivePower, gensui);
                    }
                }
                else
                {
                    Spring.AttractiveByPointDiff(item.Item1, item.Item2, RedLinkAttractivePower, gensui);    
                }
            }
            //リセット
            // The attraction result is applied before repulsion, so repulsion is computed from the
            // already attracted positions.
            foreach (KamisibaiNode node in nodeTable.Values)
            {
                node.SetPoint();
            }
            //リパルシブ
            
            foreach (KamisibaiNode node in nodeTable.Values)
            {
                // Repulsion runs over all node pairs, not just linked ones, so its cost grows with
                // the square of the node count.
                foreach (ItemNode target in nodeTable.Values)
                {
                    if (!node.Equals(target))
                    {
                        Spring.ReoulsiveByPointDiff(node, target, ReoulsivePower);
                    }
                }
            }
            //リセット
            foreach (KamisibaiNode node in nodeTable.Values)
            {
                node.SetPoint();
            }
            //幅を超えているかどうかのやつ
            BorderJudgment();
        }
        /// <summary>
        /// 中心点の取得
        /// </summary>
        private PointF GetCenterPoint()
        {
            float x = 0;
            float y = 0;
            foreach (ItemNode item in nodeTable.Values)
            {
                x = x + item.X;
                y = y + item.Y;
            }
            // With no nodes, the sums and the count are 0, and the float division gives NaN for
            // both coordinates.
            int sum = nodeTable.Values.Count;
            return new PointF(x / sum, y / sum);
        }
        /// <summary>
        /// 中心点をずらす
        /// </summary>
        private void CenterConvert(float keisu)
        {
            // Width / 2 and Height / 2 are integer divisions, so a width of 501 gives a centre X
            // of 250.
            PointF center = new PointF(Width / 2, Height / 2);

            PointF now = GetCenterPoint();
            
            SizeF diff = new SizeF(center) - new SizeF(now); 
            double arctan ;
            foreach (ItemNode item in nodeTable.Values)
            {
                // The angle is the direction from the current centroid to the node. A node exactly
                // on the centroid gets Atan2(0, 0) = 0 and is pushed along +X.
                arctan = Math.Atan2(item.Y - now.Y, item.X - now.X);
                // The node is moved so that the centroid lands on the area centre, then shifted
                // keisu units outward. For example, with centroid (100, 100), centre (200, 200)
                // and keisu 2, a node at (110, 100) goes to (212, 200).
                item.X = item.X - now.X + center.X + (float)Math.Cos(arctan) * keisu ;
                item.Y = item.Y - now.Y + center.Y + (float)Math.Sin(arctan) * keisu ;
            }
        }

        /// <summary>
        /// はみ出た部分の修正を行う
        /// </summary>
        private void BorderJudgment()
        {
            foreach (ItemNode item in nodeTable.Values)
            {
                //幅
                if (item.X < 30)
                {
                    // A node past the margin is reflected back inside by half its overshoot: X =
                    // 10 overshoots by 20 and becomes 30 + 10 = 40.
                    item.X = (float)(30.0 + Math.Abs(item.X - 30) * 0.5);
                }
                else if (item.X > Width - 30)
                {
                    // With Width 500, X = 490 overshoots 470 by 20 and becomes 470 - 10 = 460; the
                    // Y checks below work the same way with Height.
                    item.X = (float)((Width - 30) - Math.Abs(item.X - (Width - 30)) * 0.5);
                }
                //高さ
                if (item.Y < 30)
                {
                    item.Y = (float)(30.0 + Math.Abs(item.Y - 30) * 0.5);
                }
                else if (item.Y > Height - 30)
                {
                    item.Y = (float)((Height - 30) - Math.Abs(item.Y - (Height - 30)) * 0.5);
                }
            }
        }
    }
}
