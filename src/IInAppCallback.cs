/// <summary>
/// Receives in-app purchase events, with one method per outcome plus GET_ITEM_LIST. Each method
/// takes the same five arguments: pid, quantity, uid, additionalInfo and a stateValue object.
/// </summary>
public interface IInAppCallback
{
    void GET_ITEM_LIST(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void BUY_SUCCESS(string pid, int quantity, string uid, string additionalInfo, object stateValue);	// 구입	
    void BUY_FAILED(string pid, int quantity, string uid, string additionalInfo, object stateValue);	// 구입실패
    void BUY_CANCELED(string pid, int quantity, string uid, string additionalInfo, object stateValue);	// 구매취소
    void RESTORE_SUCCESS(string pid, int quantity, string uid, string additionalInfo, object stateValue);	// 복원
    void PURCHASE_UPDATED(string pid, int quantity, string uid, string additionalInfo, object stateValue);	// 구매업데이트
}
