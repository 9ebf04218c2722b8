/// <summary>
/// SC_CharacterChain.chain_command: a character chain started, progressed or cleared.
/// </summary>
public enum E_CHAIN_COMMAND
{
    START = 0,
    UPDATE,
    CLEAR,
}
