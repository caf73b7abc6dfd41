using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's data tables. Each sheet is read once from Resources/sheetN.txt: tab-separated, a
/// header line naming the col_N of each column, then one row a line.
/// </summary>
public class Excel
{
    public class sheetData<TSheet, TRow> where TSheet : sheetData<TSheet, TRow>, new() where TRow : new()
    {
        static TSheet _instanse;
        public static TSheet instanse
        {
            get
            {
                if (_instanse == null)
                {
                    _instanse = new TSheet();
                    _instanse.load(typeof(TSheet).Name);
                }
                return _instanse;
            }
        }
        public List<TRow> datas = new List<TRow>();

        protected virtual void load(string name)
        {
            var lines = Resources.Load<TextAsset>(name).text.Replace("\r", "").Split('\n');
            var cols = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i] == "") continue;
                var cells = lines[i].Split('\t');
                var row = new TRow();
                for (int c = 0; c < cols.Length; c++)
                {
                    FieldInfo f = typeof(TRow).GetField(cols[c]);
                    f.SetValue(row, f.FieldType == typeof(int) ? (object)int.Parse(cells[c]) : cells[c]);
                }
                datas.Add(row);
            }
        }
    }

    /// <summary>武将: id, 名, 兵种, 武, 智, 政, 统, 魅, 掉落装备类型, 基础星级, 最高星级</summary>
    public class sheet0_RowData
    {
        public int col_1; public string col_2; public int col_3; public int col_4; public int col_5;
        public int col_6; public int col_7; public int col_8; public string col_9; public int col_10; public int col_11;
    }
    public class sheet0 : sheetData<sheet0, sheet0_RowData> { }

    /// <summary>战役: 名, 每部队粮食, 首领ids, 随机武将ids, 随机人数, 随机等级, 地点, 战役人数</summary>
    public class sheet1_RowData
    {
        public string col_2; public int col_3; public string col_4; public string col_5;
        public string col_6; public string col_7; public string col_9; public int col_11;
    }
    public class sheet1 : sheetData<sheet1, sheet1_RowData> { }

    /// <summary>装备: id, 名, 部位(1武器 2盾), 类型(武器为兵种, 5盾), 攻, 防, 打造金钱, 强化金钱/级,
    /// 强化加成/级, 出售价/等级, 掉落等级, 炼铁等级</summary>
    public class sheet2_RowData
    {
        public int col_1; public string col_2; public int col_3; public int col_4; public int col_5; public int col_6;
        public int col_7; public int col_8; public int col_9; public int col_10; public int col_11; public int col_13;
    }
    public class sheet2 : sheetData<sheet2, sheet2_RowData> { }

    /// <summary>等级 (行号即等级): 武将经验, 建筑经验</summary>
    public class sheet4_RowData
    {
        public int col_2; public int col_3;
    }
    public class sheet4 : sheetData<sheet4, sheet4_RowData> { }

    /// <summary>姓名: 姓, 名</summary>
    public class sheet5_RowData
    {
        public string col_2; public string col_3;
    }
    public class sheet5 : sheetData<sheet5, sheet5_RowData>
    {
        public List<string> col_2s = new List<string>();
        public List<string> col_3s = new List<string>();
        protected override void load(string name)
        {
            base.load(name);
            col_2s = datas.ConvertAll(item => item.col_2);
            col_3s = datas.ConvertAll(item => item.col_3);
        }
    }

    /// <summary>福利码: 码, 金钱, 铁矿, 粮食, 白银, 元宝</summary>
    public class sheet6_RowData
    {
        public string col_2; public int col_3; public int col_4; public int col_5; public int col_6; public int col_7;
    }
    public class sheet6 : sheetData<sheet6, sheet6_RowData>
    {
        public List<string> col_2s = new List<string>();
        protected override void load(string name)
        {
            base.load(name);
            col_2s = datas.ConvertAll(item => item.col_2);
        }
    }
}
