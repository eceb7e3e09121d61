/*
 * Keeps per-level progress records in a list, one per level number, behind a lazily created shared
 * instance; Decode_Data merges server records into it and Get_LeaderBoard_Score sums them.
 */
using System.Collections.Generic;

public class TUser_Level_Datas
{
    private static TUser_Level_Datas FInstance; //單件

    private readonly List<TUser_Level_Data> FItems;
    public int Last_Play_Level;

    public TUser_Level_Datas()
    {
        FItems = new List<TUser_Level_Data>();
    }

    public static TUser_Level_Datas Instance
    {
        get
        {
            if (FInstance == null)
            {
                FInstance = new TUser_Level_Datas();
            }
            return FInstance;
        }
    }

    public void Clear()
    {
        FItems.Clear();
    }

    public int Count()
    {
        return FItems.Count;
    }

    /// <summary>
    /// Linear search returning the first record with that level, or null when none matches.
    /// </summary>
    public TUser_Level_Data Get(int _level)
    {
        TUser_Level_Data _item = null;
        for (var i = 0; i < FItems.Count; i++)
        {
            _item = FItems[i];
            if (_item.Level == _level)
            {
                break;
            }
            _item = null;
        }

        return _item;
    }

    /// <summary>
    /// Returns the existing record when present, so adding through here never makes duplicate
    /// levels.
    /// </summary>
    public TUser_Level_Data Add(int _level)
    {
        TUser_Level_Data _item = Get(_level);
        if (_item != null)
        {
            return _item;
        }

        _item = new TUser_Level_Data();
        _item.Level = _level;
        FItems.Add(_item);

        return _item;
    }

    /// <summary>
    /// Overwrites star, status and record time on the matching record, creating it first if needed.
    /// </summary>
    public TUser_Level_Data Decode_Data(TLevel_Client.TCmd_User_Level_Data _data)
    {
        TUser_Level_Data _item = Add(_data.Level);

        _item.Star = _data.Star;
        _item.Status = _data.Status;
        _item.Record_Time = _data.Record_Time;

        return _item;
    }

    public void Decode_Data(TLevel_Client.TCmd_User_Level_Data[] _ary)
    {
        // A null array leaves the records unchanged.
        if (_ary == null)
            return;

        foreach (TLevel_Client.TCmd_User_Level_Data _cmd_Data in _ary)
        {
            Decode_Data(_cmd_Data);
        }
    }

    /// <summary>
    /// Only records with Status 1 add to the score: three such levels with 2, 3 and 1 stars score 3
    /// * 1000 + 6 = 3006.
    /// </summary>
    public long Get_LeaderBoard_Score()
    {
        int _win_count = 0;
        int _get_star_count = 0;
        TUser_Level_Data _data;
        for (var i = 0; i < FItems.Count; i++)
        {
            _data = FItems[i];
            if (_data.Status == 1)
            {
                _win_count++;
                _get_star_count += _data.Star;
            }
        }
        return (_win_count * 1000) + _get_star_count;
    }
}
