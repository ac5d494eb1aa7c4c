/// <summary>
/// Declares the game modes; any mode other than Tutorial makes the tutorial panel destroy itself on
/// start.
/// </summary>
public enum Mode {Standard, Tutorial}
public enum Type {Grid, Tile, Mark, Background, Pattern}
