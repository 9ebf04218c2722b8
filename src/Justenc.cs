/// <summary>
/// Record keyed by its Je_state_start value rather than a separate id field.
/// </summary>
public class Justenc : IData<int>
{
	public int Je_state_start { get; set; }
	public int Je_element_id { get; set; }
	public int Je_material_number { get; set; }
	public int Je_state_result { get; set; }

	public int Key { get { return Je_state_start; } }
}
