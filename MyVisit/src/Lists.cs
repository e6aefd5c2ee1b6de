/*
 * Holds shared static lists of strings and plain data classes made only of auto-properties, with
 * no logic of their own. The static lists belong to the type, so they last for the whole process
 * and every page that reads or changes them sees the same contents.
 */
using System.Collections.Generic;

namespace MyVisit
{
    public class Lists
    {
       /// <summary>
       /// Unlike the three lists below, hiba is not created here, so it stays null until some code
       /// assigns it, and reading it before then throws.
       /// </summary>
       public static  List<HIBA> hiba;
       public static List<string> cidekgA = new List<string>();
       public static List<string> cidemlA = new List<string>();
       public static List<string> cideqnA = new List<string>();

    }
    /// <summary>
    /// Repodet1 and Repodet2 have the same three properties with the same types, so one can be
    /// filled from the other member by member.
    /// </summary>
    public class Repodet1
    {
        public int numm { get; set; }
        public bool chk { get; set; }
        public string details { get; set; }
    }
    public class Repodet2
    {
        public int numm { get; set; }
        public bool chk { get; set; }
        public string details { get; set; }
    }
    public class EmployReport
    {
        public string thebranchname { get; set; }
        public string thedate { get; set; }
        public string thetime { get; set; }

    }
    public class TeamJob
    {
        public string thebranchname { get; set; }
        public string theproperty { get; set; }
        public string lati { get; set; }
        public string longi { get; set; }
    }
    public class evrilix
    {
        public string sereen { get; set; }
        public int ramisereen { get; set; }
        public int donee { get; set; }
    }
    /// <summary>
    /// Every one of HIBA's twelve properties is a string, so any number or date stored in it must
    /// be parsed by whoever reads it.
    /// </summary>
    public class HIBA
    {
        public string thebar { get; set; }
        public string branchid { get; set; }
        public string thedate { get; set; }
        public string thetime { get; set; }
        public string gk { get; set; }
        public string lati { get; set; }
        public string longi { get; set; }
        public string theuser { get; set; }
        public string bait { get; set; }
        public string backc { get; set; }
        public string txc { get; set; }
        public string done { get; set; }
    }
    /// <summary>
    /// cideml, cidekg and cideqn each wrap one string, while the static lists in Lists hold bare
    /// strings rather than these types.
    /// </summary>
    public class cideml
    {
        public string thename { get; set; }

    }
    public class cidekg
    {
        public string thename { get; set; }

    }
    public class cideqn
    {
        public string thename { get; set; }

    }
}
