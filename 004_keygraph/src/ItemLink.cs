/*
 * Models an undirected link between two ItemNode objects. It carries a co-occurrence count that
 * starts at 1, is raised by AddCount and is overwritten by SetCount, plus black, red, isolated and
 * in-use flags that other code sets. SortKey and Index pass that count and a size for each
 * endpoint to Sort.SortKey. The size comes from ItemCount, or from each node's LinkWordList.Count
 * when UseLinkMatch is true, and the Sort.Type chooses the measure. CompareTo orders links
 * ascending by SortKey, so sorting a list puts the lowest keys first.
 */
using System;

namespace keygraph
{
    /// <summary>
    /// 各アイテム間の共有アイテム数を管理するクラス
    /// </summary>
    [Serializable]
public class ItemLink : IComparable<ItemLink>
{
    public enum SortTypeEnum { Match ,Jaccard,Dice,Overlap,Cosine,Dependent };

    //リンクしているアイテム
    private ItemNode item_a = null;
    private ItemNode item_b = null;

    /// <summary>
    /// Holds the enum's zero value until SortType is set; SortKey reads it on every access and
    /// caches nothing.
    /// </summary>
    private Sort.Type sorttype;

    //黒リンク・赤リンクかどうか
    private bool blacklink = false;
    private bool redlink = false;

    //孤立リンク
    private bool singlelink = false;

    private bool isuse = false;

    //黒線で結ばれている文書の数
    private int count = 1;

    /// <summary>
    /// When true, SortKey and Index size each endpoint by LinkWordList.Count instead of ItemCount;
    /// the named coefficient properties below ignore this flag.
    /// </summary>
    private bool useLinkMatch = false;

    public ItemLink()
    {
    }

    /// <summary>
    /// 結合するアイテムの設定
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    public ItemLink(ItemNode item1,ItemNode item2)
    {
	    // The endpoints have no setters, so they are fixed here; ContainItem, LinkItem and every
	    // key property dereference both items and so need this constructor rather than the
	    // parameterless one, which leaves them null.
	    item_a = item1;
	    item_b = item2;
    }

    /// <summary>
    /// アイテムを含んでいるか
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool ContainItem(ItemNode item)
    {
        //比較
        if (item_a.Equals(item))
            return true;
        else if (item_b.Equals(item))
            return true;
        else
            return false;
    }

    public bool UseLinkMatch
    {
        get { return useLinkMatch; }
        set { useLinkMatch = value; }
    }

    /// <summary>
    /// 渡されたアイテムとリンクしているアイテムを返す
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public ItemNode LinkItem( ItemNode item )
    {
        // Returns the opposite endpoint, or null when the item is neither; on a link whose two
        // endpoints are equal, item_b is returned.
        if (item_a.Equals(item))
            return item_b;
        else if (item_b.Equals(item))
            return item_a;
        else
            //null返却
            return null;
    }

    /// <summary>
    /// リンク情報を消す
    /// </summary>
    public void Reset()
    {
        // The count goes back to 1, not 0, matching its starting value; the isolated, in-use and
        // UseLinkMatch flags keep their values.
        blacklink = false;
        redlink = false;
        count = 1;
    }

    public bool IsBlacklink
    {
        get { return blacklink; }
        set { blacklink = value; }
    }

    public bool IsUse
    {
        get { return isuse; }
        set { isuse = value; }
    }

    public bool IsRedLink
    {
        get { return redlink; }
        set { redlink = value; }
    }


    /// <summary>
    /// 孤立リンク
    /// </summary>
    public bool IsSingleLink
    {
        get { return singlelink; }
        set { singlelink = value; }
    }

    public ItemNode Item1
    {
        get{return item_a;}
    }

    public ItemNode Item2
    {
        get { return item_b; }
    }

    public void AddCount()
    {
        count++;
    }

    /// <summary>
    /// Replaces the count outright with no range check, so a following AddCount starts from c.
    /// </summary>
    public void SetCount( int c)
    {
	    count = c;
    }

    /// <summary>
    /// 要素同時出現数
    /// </summary>
    public int LinkCount
    {
        get { return count; }
    }

    /// <summary>
    /// ソート方法
    /// </summary>
    public Sort.Type SortType
    {
        get { return sorttype; }
        set { sorttype = value; }
    }

    /// <summary>
    /// ソートキーを指定した指数で返す
    /// </summary>
    public float SortKey
    {
	    get{
            // With count 3, ItemCount 5 and 4, and link-word counts 2 and 2, this flag decides
            // which pair of sizes Sort.SortKey receives, so the same link can rank differently.
            if (!useLinkMatch)
            {
                return Sort.SortKey(
                    count,
                    item_a.ItemCount,
                    item_b.ItemCount,
                    sorttype
                );
            }
            else
            {
                return Sort.SortKey(
                    count,
                    item_a.LinkWordList.Count,
                    item_b.LinkWordList.Count,
                    sorttype
                );
            }
        }
    }

    /// <summary>
    /// Works like SortKey but takes the measure as an argument and leaves SortType untouched, so
    /// one link can be scored under several measures without changing its state.
    /// </summary>
    public float Index( Sort.Type type )
    {
        if (!useLinkMatch)
        {
            return Sort.SortKey(
                    LinkCount,
                    item_a.ItemCount,
                    item_b.ItemCount,
                    type
                    );
        }
        else
        {
            return Sort.SortKey(
                LinkCount,
                item_a.LinkWordList.Count,
                item_b.LinkWordList.Count,
                type
                );
        }
    }

    /// <summary>
    /// 一致性
    /// </summary>
    public float Match
    {
	    // Always uses ItemCount, as do Jaccard through Dependent below, so the result can differ
	    // from SortKey even when SortType names the same measure.
	    get{
            return Sort.Match(
			    count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// Jaccard係数
    /// </summary>
    public float Jaccard
    {
		get{
            return Sort.Jaccard(
			    count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// Dice係数
    /// </summary>
    public float Dice
    {
		get{
            return Sort.Dice(
			    count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// Overlap係数
    /// </summary>
    public float Overlap
    {
        get
        {
            return Sort.Overlap(
                count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// Cosine係数
    /// </summary>
    public float Cosine
    {
        get
        {
            return Sort.Cosine(
                count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// Dependent係数
    /// </summary>
    public float Dependent
    {
        get
        {
            return Sort.Dependent(
                count,
                item_a.ItemCount,
                item_b.ItemCount
                );
        }
    }

    /// <summary>
    /// ソートキーによる比較
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
        // The cast throws InvalidCastException for an argument that is not an ItemLink; otherwise
        // the keys are compared, so 0.5 against 0.3 gives 1.
        ItemLink link = (ItemLink)obj;

        if (SortKey > link.SortKey)
        {
            return 1;
        }
        else if (SortKey < link.SortKey)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Generic sorting calls this through IComparable&lt;ItemLink&gt;; float.CompareTo gives the
    /// same ascending order, and each call recomputes both keys through Sort.
    /// </summary>
    public int CompareTo(ItemLink other)
    {
        return SortKey.CompareTo(other.SortKey);
    }
}
}
