/*
 * Checks that DatabaseManager.Instance, pointed at a new data folder through GAME_DATA_DIR,
 * creates game.db there and fills it with the game's rows. It expects 12 planes including id 999,
 * 81 levels already in id order, exactly one row for each audio name in PlayedAudio, and at least
 * one spawn wave for every level. Wave rules go through NewEnemy's private FormatEnemyGroup by
 * reflection, so the test and the game read the same format. A second fresh folder must get its
 * own database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

public class DatabaseTests
{
    /// <summary>
    /// Each name must match exactly one audio row, so both a missing row and a duplicated row fail
    /// the loop that checks them.
    /// </summary>
    static readonly string[] PlayedAudio = {
        "menu", "select", "level", "scene1", "scene2", "scene3", "scene4", "play", "bg1", "bg2",
        "bt", "huaguo", "turn", "fly", "speedup", "planeeffect", "jb", "hole1", "hole2", "hole3", "hole4",
        "bighole", "boom", "shipfire", "enemydeath", "enemyzidan", "enemyboom", "lockit01", "lockit02" };

    /// <summary>
    /// Sets GAME_DATA_DIR for the whole process to a new temp folder with a random name, so the
    /// database manager finds no existing file there. The variable stays set for any test that runs
    /// later.
    /// </summary>
    static string FreshDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dbtest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        return dir;
    }

    [Fact]
    public void FreshDataDirGetsTheRowsOfGameSql()
    {
        string dir = FreshDataDir();
        DatabaseManager db = DatabaseManager.Instance;
        Assert.True(File.Exists(Path.Combine(dir, "game.db")));

        List<DB_Plane> planes = db.GetAllPlane();
        Assert.Equal(12, planes.Count);
        Assert.Contains(planes, p => p.PlaneId == 999);

        List<DB_Level> levels = db.GetLevel();
        Assert.Equal(81, levels.Count);
        Assert.Equal(levels.Select(l => l.Id).OrderBy(id => id), levels.Select(l => l.Id));

        List<DB_Audio> audio = db.GetAudio();
        foreach (string name in PlayedAudio)
        {
            Assert.Single(audio, a => a.AudioName == name);
        }

        // Every level has waves; each rule parses with NewEnemy's own parser into plane ids that
        // exist, and spawns exactly RefreshCount enemies the way RefreshEnemy counts them.
        MethodInfo parse = typeof(NewEnemy).GetMethod("FormatEnemyGroup", BindingFlags.NonPublic | BindingFlags.Instance);
        // The NewEnemy is made without running any constructor and is used only as the instance
        // the private parser is invoked on.
        object newEnemy = RuntimeHelpers.GetUninitializedObject(typeof(NewEnemy));
        List<DB_DayRefresh> waves = db.GetDayRefresh();
        foreach (DB_Level level in levels)
        {
            List<DB_DayRefresh> day = waves.Where(w => w.Day == level.Id).ToList();
            Assert.NotEmpty(day);
            foreach (DB_DayRefresh wave in day)
            {
                var groups = (Dictionary<int, EnemyGroup>)parse.Invoke(newEnemy, new object[] { wave.RefreshRule });
                int spawned = 0;
                foreach (EnemyGroup g in groups.Values)
                {
                    Assert.Contains(planes, p => p.PlaneId == g.EnemyId);
                    // Worked example: RefreshCount 5 with one group at EnemyOdd 100 gives 5.0, and
                    // the loop adds 5. Two groups at 50 each give 2.5 apiece; each rounds up to 3,
                    // so the total of 6 would fail the equality below.
                    float count = (float)wave.RefreshCount * g.EnemyOdd * 0.01f;
                    // Counts the integers from 0 below count, which is the ceiling of count when
                    // count is positive.
                    for (int i = 0; i < count; i++) spawned++;
                }
                Assert.Equal(wave.RefreshCount, spawned);
            }
        }
        // Pins the exact rule text of the first wave found for day 1.
        DB_DayRefresh first = waves.First(w => w.Day == 1);
        Assert.Equal("1,100", first.RefreshRule);

        // A new data folder gets its own database file.
        string dir2 = FreshDataDir();
        // Instance is read again after the folder change, and the file check passes only if the
        // manager opened the new folder.
        Assert.Equal(12, DatabaseManager.Instance.GetAllPlane().Count);
        Assert.True(File.Exists(Path.Combine(dir2, "game.db")));
    }
}
