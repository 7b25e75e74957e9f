public class SFreeLimit : SBase { }
