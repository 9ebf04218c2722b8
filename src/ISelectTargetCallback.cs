/// <summary>
/// Reports target selection with a target number on success and an error code on failure.
/// </summary>
public interface ISelectTargetCallback { 
	
    void TARGETING_SUCCESS (int target);
    
    void TARGETING_FAILED(int error);
}
