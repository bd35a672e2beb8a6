namespace PELTELOR.ElreVia { internal static class Placeholder { } }
