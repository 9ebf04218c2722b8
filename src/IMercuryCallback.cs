/// <summary>
/// Single callback that receives an integer result through onMercuryResult.
/// </summary>
public interface IMercuryCallback {
    void onMercuryResult(int result);
}
