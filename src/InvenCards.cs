/*
 * Holds a settable list of InvenCard entries keyed by long handles.
 */
using System.Collections.Generic;

public class InvenCards : IDataList<InvenCard, long>
{
	public InvenCards()
	{}

	public List<InvenCard> DataList { get; set; }
}
