public class SLockStory : SBase { }
