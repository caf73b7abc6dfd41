/*
 * Models one army: a zhujiang plus twelve BuduiItem slots, three per bingzhong, where a slot
 * counts as used while its GameObject is active. Group lists are rebuilt on every access in the
 * order qibings, daodunbings, qiangbings, gongbings, matching bingzhong 1 to 4. addBudui fills the
 * first inactive slot of the unit's group. attack is a coroutine in which every living unit
 * strikes the opposing army. It then hands the turn to the opponent until one side has no living
 * units, and BattleControl.battleEnd receives the side that struck last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Jundui : MonoBehaviour
{
    public BuduiItem zhujiang;
    public BuduiItem qibing_1;
    public BuduiItem qibing_2;
    public BuduiItem qibing_3;
    public BuduiItem daodunbing_1;
    public BuduiItem daodunbing_2;
    public BuduiItem daodunbing_3;
    public BuduiItem qiangbing_1;
    public BuduiItem qiangbing_2;
    public BuduiItem qiangbing_3;
    public BuduiItem gongbing_1;
    public BuduiItem gongbing_2;
    public BuduiItem gongbing_3;
    /// <summary>
    /// Sums level over active slots, dead ones included.
    /// </summary>
    public int junGong
    {
        get
        {
            var level = 0;
            foreach (var a in GetActiveBuduiItems())
            {
                level += a.level;
            }
            return level;
        }
    }
    public List<BuduiItem> qibings
    {
        get
        {
            var r = new List<BuduiItem>();
            r.Add(qibing_1);
            r.Add(qibing_2);
            r.Add(qibing_3);
            return r;
        }
    }
    public List<BuduiItem> daodunbings
    {
        get
        {
            var r = new List<BuduiItem>();
            r.Add(daodunbing_1);
            r.Add(daodunbing_2);
            r.Add(daodunbing_3);
            return r;
        }
    }
    public List<BuduiItem> qiangbings
    {
        get
        {
            var r = new List<BuduiItem>();
            r.Add(qiangbing_1);
            r.Add(qiangbing_2);
            r.Add(qiangbing_3);
            return r;
        }
    }
    public List<BuduiItem> gongbings
    {
        get
        {
            var r = new List<BuduiItem>();
            r.Add(gongbing_1);
            r.Add(gongbing_2);
            r.Add(gongbing_3);
            return r;
        }
    }
    public List<BuduiItem> allbings
    {
        get
        {
            var r = new List<BuduiItem>();
            r.Add(qibing_1);
            r.Add(qibing_2);
            r.Add(qibing_3);
            r.Add(daodunbing_1);
            r.Add(daodunbing_2);
            r.Add(daodunbing_3);
            r.Add(qiangbing_1);
            r.Add(qiangbing_2);
            r.Add(qiangbing_3);
            r.Add(gongbing_1);
            r.Add(gongbing_2);
            r.Add(gongbing_3);
            return r;
        }
    }
    /// <summary>
    /// Indexed by bingzhong minus one; a bingzhong outside 1 to 4 throws.
    /// </summary>
    public List<BuduiItem>[] buduis
    {
        get
        {
            return new List<BuduiItem>[] {qibings,daodunbings,qiangbings,gongbings };
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    /// <returns>加入的武将,正在作战则返回null,阵容已满则 也返回null</returns>
    public BuduiItem addBudui(int jianglingIndex,int jianglingLevel,int jianglingExp,int jianglingBing)
    {
        if (FindObjectOfType<BattleControl>().isExist(jianglingIndex))
        {
            return null;
        }
        // Also null when the unit's group has no inactive slot left.
        var item = emptyOf(jianglingIndex);
        if (item == null)
        {
            return item;
        }
        item.init(jianglingIndex, jianglingLevel, jianglingExp, jianglingBing);
        return item;
    }
    /// <summary>
    /// Returns the first slot of the unit's group whose GameObject is inactive, or null when all
    /// three are active.
    /// </summary>
    BuduiItem emptyOf(int jianglingIndex)
    {
        var bingzhong = BuduiItem.bingzhongOfIndex(jianglingIndex);
        var buduis = this.buduis;
        foreach (var bd in buduis[bingzhong - 1])
        {
            if (!bd.gameObject.activeSelf)
            {
                return bd;
            }
        }
        return null;
    }

    /// <summary>
    /// Only alive units; GetActiveBuduiItems returns every active slot, dead or alive.
    /// </summary>
    public List<BuduiItem> GetBuduiItems()
    {
        var r = new List<BuduiItem>();
        foreach (var bd in allbings)
        {
            if (bd.isalive)
            {
                r.Add(bd);
            }
        }
        return r;
    }

    public List<BuduiItem> GetActiveBuduiItems()
    {
        var r = new List<BuduiItem>();
        foreach (var bd in allbings)
        {
            if (bd.gameObject.activeSelf)
            {
                r.Add(bd);
            }
        }
        return r;
    }
    public bool isExist(int jianglingIndex)
    {
        return false;
    }
    /// <summary>
    /// Resets every slot with zeros through BuduiItem.init.
    /// </summary>
    public void clear()
    {
        foreach (var bd in allbings)
        {
            bd.init(0, 0, 0, 0);
        }
    }
    /// <summary>
    /// Picks the defender: the first living slot of the attacker's group in this army, otherwise
    /// the first living slot in group order, or null when nothing is alive. Example: an attacker of
    /// bingzhong 2 hits daodunbing_1 if alive, else daodunbing_2 or daodunbing_3, else qibing_1
    /// onward.
    /// </summary>
    BuduiItem findyingzhangBuduiItemBy(BuduiItem attackFang)
    {
        var items = buduis[attackFang.bingzhong - 1];
        foreach (var bd in items)
        {
            if (bd.isalive)
            {
                return bd;
            }
        }
        foreach (var items2 in buduis)
        {
            foreach (var bd in items2)
            {
                if (bd.isalive)
                {
                    return bd;
                }
            }
        }
        return null;
    }

    public IEnumerator attack(Jundui difang)
    {
        // Two-second pause before each turn.
        yield return new WaitForSeconds(2);
        for (var i = 0; i < buduis.Length; i++)
        {
            var items = buduis[i];
            // Logs one announcement per group, for the first living unit that has a target, then
            // waits a second before the strikes.
            foreach (var bd in items)
            {
                if (bd.isalive)
                {
                    var byattackFang = difang.findyingzhangBuduiItemBy(bd);
                    if (byattackFang != null)
                    {
                        var text = string.Format("{0}的{1}向{2}的{3}发起了攻击！", zhujiang.jiangling_txt.text, bd.bingzhong_name, difang.zhujiang.jiangling_txt.text, byattackFang.bingzhong_name);
                        FindObjectOfType<TextControl>().addContent(text);
                        yield return new WaitForSeconds(1);
                        break;
                    }
                }
            }

            // Each living unit then strikes its chosen defender, and both gongFang states are
            // reset to 0 after a one-second pause. The group stops once the enemy has nobody
            // alive.
            foreach (var attackFang in items)
            {
                if (attackFang.isalive)
                {
                    var byattackFang = difang.findyingzhangBuduiItemBy(attackFang);
                    if (byattackFang == null)
                    {
                        break;
                    }
                    attackFang.attacking(byattackFang);
                    yield return new WaitForSeconds(1);
                    attackFang.gongFang.state = 0;
                    byattackFang.gongFang.state = 0;
                }
            }
        }
        // Turns alternate. If the enemy still has living units, its attack against this army
        // starts as a coroutine hosted on this object; otherwise this army is passed to battleEnd.
        if (difang.GetBuduiItems().Count > 0)
        {
            StartCoroutine(difang.attack(this));
        }
        else
        {
            FindObjectOfType<BattleControl>().battleEnd(this);
        }
    }

    /// <summary>
    /// Every active slot, dead or alive, gets bing set to int.MaxValue.
    /// </summary>
    public void zhengbing()
    {
        var allbings = GetActiveBuduiItems();
        foreach (var bd in allbings)
        {
            bd.bing= int.MaxValue;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
