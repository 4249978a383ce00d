/*
 * Holds a four-part version number, built from integers or parsed from a dotted string. Two
 * instances are compared by formatting each with ToString and parsing the text with
 * System.Version. On iOS that text drops the build part, so comparisons there ignore Build.
 */
namespace Lormenex.Mobile.Core.Additional;

public class ApplicationVersion
{
    public int Major { get; set; }

    public int Minor { get; set; }

    public int Release { get; set; }

    public int Build { get; set; }

    public ApplicationVersion(int major, int minor, int release, int build)
    {
        Major = major;
        Minor = minor;
        Release = release;
        Build = build;
    }

    /// <summary>
    /// Missing parts stay 0 and parts after the fourth are ignored, so "2.5" gives 2.5.0.0. If any
    /// part fails int.Parse, or the string is null, the catch resets all four parts to zero,
    /// including parts already parsed.
    /// </summary>
    public ApplicationVersion(string version)
    {
        try
        {
            var split = version.Split('.');
            if (split.Length > 0)
            {
                Major = int.Parse(split[0]);
            }
            if (split.Length > 1)
            {
                Minor = int.Parse(split[1]);
            }
            if (split.Length > 2)
            {
                Release = int.Parse(split[2]);
            }
            if (split.Length > 3)
            {
                Build = int.Parse(split[3]);
            }
        }
        catch
        {
            Major = 0; Minor = 0; Release = 0; Build = 0;
        }


    }

    public static bool operator >(ApplicationVersion v1, ApplicationVersion v2)
    {
        int comparison = Version.Parse(v1.ToString()).CompareTo(Version.Parse(v2.ToString()));
        return comparison > 0;
    }

    public static bool operator <(ApplicationVersion v1, ApplicationVersion v2)
    {
        int comparison = Version.Parse(v1.ToString()).CompareTo(Version.Parse(v2.ToString()));
        return comparison < 0;
    }

    public static bool operator ==(ApplicationVersion v1, ApplicationVersion v2)
    {
        int comparison = Version.Parse(v1.ToString()).CompareTo(Version.Parse(v2.ToString()));
        return comparison == 0;
    }

    public static bool operator !=(ApplicationVersion v1, ApplicationVersion v2)
    {
        int comparison = Version.Parse(v1.ToString()).CompareTo(Version.Parse(v2.ToString()));
        return comparison != 0;
    }

    public override string ToString()
    {
        // On iOS the three-part form is returned, so Build is left out of both display and
        // comparison.
        if (Device.RuntimePlatform == Device.iOS) return $"{Major}.{Minor}.{Release}";
        return $"{Major}.{Minor}.{Release}.{Build}";
    }


}
