public enum LangType { NONE, CN, TW, EN }
