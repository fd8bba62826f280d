/*
 * Three damage levels, each tagged with a Description key string.
 */
using System.ComponentModel;

public enum InvasionDmgLevel {
    [Description("INVASION_DLEVEL_LIGHT")]
    Light = 0,
    [Description("INVASION_DLEVEL_MID")]
    Mid,
    [Description("INVASION_DLEVEL_HEAVY")]
    Heavy
}
