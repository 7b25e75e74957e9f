public enum _environment { Release, Debug, Test }
