public static class LocalLang
{
    public static LangType curLang = LangType.NONE;
    public static LangType preLang = LangType.NONE;
}
