/// <summary>
/// Selection row keyed by Sl_id; Sl_sub_category_Enum casts the stored int to eChElement on every
/// read.
/// </summary>
public class Select : IData<int>
{
	public int Sl_id { get; set; }
	public int Sl_category { get; set; }
	public eSlCategoryType Sl_category_type { get; set; }
	public int Sl_goods_id { get; set; }
	public int Sl_sub_category { get; set; }

	public eChElement Sl_sub_category_Enum { get { return (eChElement) Sl_sub_category; } }

	public int Key { get { return Sl_id; } }
}
