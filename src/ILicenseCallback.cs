/// <summary>
/// License check outcome, passing back the caller's state object.
/// </summary>
public interface ILicenseCallback {
    void AUTHORIZE_LICENSE_SUCCESS(object stateValue);	/// 라이선스를 확인에 성공하였을 때
    void AUTHORIZE_LICENSE_FAILED(object stateValue);	/// 라이선스 확인에 실패하였을 때
}
