/// <summary>
/// VIP store row keyed by Vip_category; its name is kept as a Symbol that outside code can replace
/// only through the string setter.
/// </summary>
public class Vipstore : IData<int>
{
	public int Vip_category { get; set; }
	public string Vip_category_name {get{ return Vip_category_name_Symbol.GetStrSafe (); } set{ Vip_category_name_Symbol = new Symbol (value); }}
	public Symbol Vip_category_name_Symbol {get; private set;}
	public eVipType Vip_type { get; set; }
	public int Vip_id { get; set; }
	public int Vip_cost { get; set; }

	public int Key { get { return Vip_category; } }
}
