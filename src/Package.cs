/*
 * Describes one package row with start and end days, a loop time, a VIP id and up to five numbers
 * held in a list. The five numbered properties read list slots by index. They write by overwriting
 * a slot that already exists or by appending, so the list has no gaps and no zeros.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class package : IData<Int32>
{
    public Int32 package_id { get; set; }
    public Int32 package_start_day { get; set; }
    public Int32 package_end_day { get; set; }
    public Int32 package_loop_time { get; set; }
    public Int32 package_vip_id { get; set; }
    public List<int> package_numbers = new List<int>();
    /// <summary>
    /// Setting 0 is ignored. A nonzero value replaces the slot when the list already reaches it and
    /// is appended otherwise, so on an empty list package_number3 = 40 lands at index 0 and
    /// package_number1 then reads 40.
    /// </summary>
    public Int32 package_number1
    {
        get { return package_numbers.Count > 0 ? package_numbers[0] : 0; }
        set
        {
            if(value == 0)
                return;
            if(package_numbers.Count > 0)
                package_numbers[0] = value;
            else
                package_numbers.Add(value);
        }
    }
    public Int32 package_number2
    {
        get { return package_numbers.Count > 1 ? package_numbers[1] : 0; }
        set
        {
            if(value == 0)
                return;
            if(package_numbers.Count > 1)
                package_numbers[1] = value;
            else
                package_numbers.Add(value);
        }
    }
    public Int32 package_number3
    {
        get { return package_numbers.Count > 2 ? package_numbers[2] : 0; }
        set
        {
            if(value == 0)
                return;
            if(package_numbers.Count > 2)
                package_numbers[2] = value;
            else
                package_numbers.Add(value);
        }
    }
    public Int32 package_number4
    {
        get { return package_numbers.Count > 3 ? package_numbers[3] : 0; }
        set
        {
            if(value == 0)
                return;
            if(package_numbers.Count > 3)
                package_numbers[3] = value;
            else
                package_numbers.Add(value);
        }
    }
    /// <summary>
    /// The fifth slot; like the other four, it returns 0 when the list has fewer entries.
    /// </summary>
    public Int32 package_number5
    {
        get { return package_numbers.Count > 4 ? package_numbers[4] : 0; }
        set
        {
            if(value == 0)
                return;
            if(package_numbers.Count > 4)
                package_numbers[4] = value;
            else
                package_numbers.Add(value);
        }
    }

    #region IData implementation
    /// <summary>
    /// Keyed by package_id.
    /// </summary>
    public Int32 Key { get { return package_id; } }
    #endregion
}
