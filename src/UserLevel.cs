/*
 * A serializable pair of two int fields, level and exp.
 */
using System;

[Serializable]
public class UserLevel
{
    public int level;
    public int exp;
}
