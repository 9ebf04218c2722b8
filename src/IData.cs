/// <summary>
/// Exposes a read-only key of type T for a data record.
/// </summary>
public interface IData<T> {
	
	T Key {
		get;
	}
}
