using Xunit;

// the string tables shipped with the game, the language switched as the option screen switches it
public class StringTableTests
{
    [Fact]
    public void TheLanguageChoosesTheTableAndAMissingKeyIsEmpty()
    {
        midetorStringTable.I.LoadTable();	// as the splash loads them
        // Language is shared singleton state; the previous value is restored in finally for later
        // tests.
        LOCALIZATION_TYPE was = rsqFileSystem.I.GetLocalization();
        try
        {
            rsqFileSystem.I.SetLocalization(LOCALIZATION_TYPE.KOREA);
            Assert.Equal("옵션 하단설명 언어", midetorStringTable.I.GetText("옵션_하단설명_언어"));
            rsqFileSystem.I.SetLocalization(LOCALIZATION_TYPE.US);
            Assert.Equal("Choose the game language.", midetorStringTable.I.GetText("옵션_하단설명_언어"));
            // An absent key yields an empty string, not an exception.
            Assert.Equal("", midetorStringTable.I.GetText("옵션_없는_항목"));
        }
        finally { rsqFileSystem.I.SetLocalization(was); }
    }
}
