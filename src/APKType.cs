/*
 * The build flavour GameInit.APKtype reports: release, the iOS build (level 1 then keeps to the
 * left side), the Lite build or the second build (level 3 then keeps one bar layout).
 */

public enum APKType
{
    release,
    IOS,
    Lite,
    APK_TWO
}
