// Stand-in for the leaderboard service (AppAdvisory.social), which can't be had here: it prints and
// keeps each score reported.
using System;
using System.Collections.Generic;

namespace AppAdvisory.social
{
    public static class LeaderboardManager
    {
        public static readonly List<int> reported = new List<int>();

        public static void ReportScore(int score)
        {
            reported.Add(score);
            Console.WriteLine("leaderboard: " + score);
        }
    }
}
