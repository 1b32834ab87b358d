public static class GameSystem
{
    // Maps s from the range a1..a2 onto b1..b2 (not clamped).
    public static float mapRange(float a1, float a2, float b1, float b2, float s)
    {
        return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
    }
}
