/*
 * The start and end times, in seconds of timeline time, of one finish-jump clip, as
 * FinishJumpControlTrack indexes them for its mixer.
 */

public class ClipTimeInfo
{
    public double start;

    public double end;
}
