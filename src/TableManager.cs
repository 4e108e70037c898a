using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's data tables, each read on first use from Resources/Table/NAME.txt.
/// </summary>
public static class TableManager
{
    public static readonly Table<StoreRow> StoreTable = new Table<StoreRow>("Store");
    public static readonly Table<StageRow> StageTable = new Table<StageRow>("Stage");
    public static readonly Table<UserNameARow> UserNameATable = new Table<UserNameARow>("UserNameA");
    public static readonly Table<UserNameBRow> UserNameBTable = new Table<UserNameBRow>("UserNameB");
}

/// <summary>
/// Tab-separated text: a header line, then one row a line with its Id in the first column.
/// </summary>
public class Table<T> where T : TableRow, new()
{
    string name;
    T[] rows;

    public Table(string name)
    {
        this.name = name;
    }

    public T[] GetRows()
    {
        if (rows == null)
        {
            List<T> list = new List<T>();
            string[] lines = Resources.Load<TextAsset>("Table/" + name).text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length > 0)
                {
                    T row = new T();
                    row.Parse(line.Split('\t'));
                    list.Add(row);
                }
            }
            rows = list.ToArray();
        }
        return rows;
    }

    /// <summary>
    /// null when no row has this id.
    /// </summary>
    public T GetRow(int id)
    {
        T[] all = GetRows();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].Id == id)
            {
                return all[i];
            }
        }
        return null;
    }
}

public abstract class TableRow
{
    public int Id;

    public virtual void Parse(string[] cells)
    {
        Id = Int(cells[0]);
    }

    protected static int Int(string s)
    {
        return int.Parse(s, CultureInfo.InvariantCulture);
    }

    protected static float Float(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// A bike: Id, Name, Icon, Prefab, MaxSpeed, AccSpeed, Hard (普通/加强/超强), Coins (price).
/// </summary>
public class StoreRow : TableRow
{
    public string Name;
    public string Icon;
    public string Prefab;
    public int MaxSpeed;
    public int AccSpeed;
    public string Hard;
    public int Coins;

    public override void Parse(string[] cells)
    {
        base.Parse(cells);
        Name = cells[1];
        Icon = cells[2];
        Prefab = cells[3];
        MaxSpeed = Int(cells[4]);
        AccSpeed = Int(cells[5]);
        Hard = cells[6];
        Coins = Int(cells[7]);
    }
}

/// <summary>
/// A stage: Id, Genre (category 1-14), and the times in seconds for 1, 2 and 3 stars.
/// </summary>
public class StageRow : TableRow
{
    public int Genre;
    public float Star1;
    public float Star2;
    public float Star3;

    public override void Parse(string[] cells)
    {
        base.Parse(cells);
        Genre = Int(cells[1]);
        Star1 = Float(cells[2]);
        Star2 = Float(cells[3]);
        Star3 = Float(cells[4]);
    }
}

/// <summary>
/// A family name for the leaderboard.
/// </summary>
public class UserNameARow : TableRow
{
    public string nameA;

    public override void Parse(string[] cells)
    {
        base.Parse(cells);
        nameA = cells[1];
    }
}

/// <summary>
/// A given name for the leaderboard.
/// </summary>
public class UserNameBRow : TableRow
{
    public string nameB;

    public override void Parse(string[] cells)
    {
        base.Parse(cells);
        nameB = cells[1];
    }
}
