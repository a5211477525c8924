/*
 * GameInit.GKType as an int: NGk (0) a level played alone, MGk (1) a level's controller hosted by a
 * combined level (7 to 14).
 */

public enum GkType
{
    NGk,
    MGk
}
