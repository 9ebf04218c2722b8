/// <summary>
/// Failure reasons the server sends (SC_EnchantFail, SC_EvolutionFail) and the client-side
/// hack-detection message number (shown as text "xigncode_" + number).
/// </summary>
public enum eERRORMSG
{
    CANT_ENCHANT_CARD_IS_BIGGER_THAN_200LV = 1,
    CANT_ENCHANT_CARD_RARIRY = 2,
    errPVP_CannotAwaken = 3,
    Xigncode_Equip_Abnormal_Position = 100,
}
