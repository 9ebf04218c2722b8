/*
 * Wraps a list of mail records for IDataList with long keys.
 */
using UnityEngine;
using System.Collections.Generic;
public class MailDatas : IDataList<MailData, long>
{
    public List<MailData> DataList { get; set; }
}
