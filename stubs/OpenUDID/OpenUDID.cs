// Stand-in for the OpenUDID plug-in: a stable id made from this machine, all zeros while opted out.
using System;
using System.Security.Cryptography;
using System.Text;

public static class OpenUDID
{
    static bool optedOut;

    public static string GetUDID()
    {
        return value();
    }

    public static string value()
    {
        if (optedOut)
            return new string('0', 40);
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    public static void setOptOut(bool optOut)
    {
        optedOut = optOut;
    }
}
