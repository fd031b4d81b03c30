/// <summary>
/// Release targets: PC, iOS, and Android markets numbered 2 through 6.
/// </summary>
public enum TARGET_MARKET
{
	PC = 0,
	iOS,
	Android_SKT,
	Android_KT,
	Android_LGT,
	Android_Google,
	Android_Etc,
}
