// What a race event counts for achievements and day-mission actions: points scored, near misses,
// whole seconds on the oncoming lane, races finished.
public enum UserActionCategory
{
    Points,
    NearMiss,
    OncomingLane,
    Finish
}
