/*
 * Runs the user settings, the label catalog and the recent-files list against a real SQLite
 * database that UserSettings creates in a new temp folder for each test. The constructor points
 * DataFolder and UserFilesFolder into that folder and then calls CopyFilesOnFirstRun, so setup
 * builds the database and the documents folder. Execute writes rows directly through the same
 * connection string, which lets a test seed states that the product code then reads. Dispose
 * clears the connection pools before it deletes the folder.
 */
using System.Globalization;
using System.Data.SQLite;
using Xunit;

namespace SynoDor.Tests;

// The user database, the label catalog (LabelsList) and the recent files (MruCollection) all live
// behind the static UserSettings, so their tests share this one class and run one after another.
// Each test gets its own fresh database in a temp folder.
public sealed class UserSettingsTests : IDisposable
{
    /// <summary>
    /// A GUID in "N" format (32 hex digits, no hyphens) gives each test instance its own folder.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "synodor-tests-" + Guid.NewGuid().ToString("N"));

    public UserSettingsTests()
    {
        UserSettings.DataFolder = Path.Combine(_folder, "data");
        UserSettings.UserFilesFolder = Path.Combine(_folder, "documents");
        UserSettings.CopyFilesOnFirstRun();
    }

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database file open, and deleting the folder could
        // then fail.
        SQLiteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Opens a new connection for each call and binds each name/value pair as a parameter.
    /// </summary>
    private static void Execute(string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new SQLiteConnection(UserSettings.SqliteConnectionString);
        connection.Open();
        using var command = new SQLiteCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        command.ExecuteNonQuery();
    }

    [Fact]
    public void FirstRunBuildsTheCatalogWithTheStartLabel()
    {
        Assert.True(Directory.Exists(UserSettings.UserFilesFolder));

        // The starting layout is found by its id, and its fields are checked as read from the
        // catalog: a portrait Letter page of 8.5 by 11 with labels of 2.625 by 1, 3 across and 10
        // down.
        var layout = LabelsList.FindLayout(824);
        Assert.NotNull(layout);
        Assert.Equal(824, layout.Id);
        Assert.Equal("Letter", layout.PaperName);
        Assert.Equal(PaperSize.Letter, layout.PaperSizeEnum);
        Assert.Equal(MfgEnum.Other, layout.MfgEnum);
        Assert.Equal(Orientation.Portrait, layout.OrientationEnum);
        Assert.Equal((8.5, 11.0), (layout.PageWidth, layout.PageHeight));
        Assert.Equal((2.625, 1.0), (layout.LabelWidth, layout.LabelHeight));
        Assert.Equal((3, 10), (layout.Across, layout.Down));

        var labels = LabelsList.LoadAllLabels();
        // Only a lower bound on the number of layouts is checked, along with three named paper
        // sizes.
        Assert.True(labels.Count >= 12);
        Assert.Contains(labels, l => l.PaperName == "4 in x 6 in" && l.PaperSizeEnum == PaperSize.Custom4X6);
        Assert.Contains(labels, l => l.PaperName == "A4" && l.PaperSizeEnum == PaperSize.A4);
        Assert.Contains(labels, l => l.PaperName == "A5" && l.PaperSizeEnum == PaperSize.A5);
        // Every catalog layout has labels and they fit on its page.
        Assert.All(labels, l =>
        {
            Assert.True(l.LabelsPerPage > 0, l.Name);
            // The last label in a row starts at SideMargin plus (Across - 1) pitches and must end
            // within the page width. The same holds down the page, and the 0.001 tolerance absorbs
            // floating-point rounding.
            Assert.True(l.SideMargin + (l.Across - 1) * l.HorizontalPitch + l.LabelWidth <= l.PageWidth + 0.001, l.Name);
            Assert.True(l.TopMargin + (l.Down - 1) * l.VerticalPitch + l.LabelHeight <= l.PageHeight + 0.001, l.Name);
        });
    }

    [Fact]
    public void CustomLayoutSurvivesASecondRunAndCanBeDeleted()
    {
        // The same columns CreateLabelDialog writes for a new custom layout.
        Execute("INSERT INTO all_labels (mfg, label_name, paper_sizes_id, page_width, page_height, across, down, horz_pitch, vert_pitch, label_width, label_height, side_margin, top_margin, corner_radius, orientation_is_portrait) " +
                "VALUES (4, 'Mine', 1001, 5, 7, 1, 2, 4, 3, 4, 3, 0.5, 0.5, 0, 1)");
        // Running first-run setup again must keep the row the test inserted.
        UserSettings.CopyFilesOnFirstRun();

        // The row inserted with raw codes reads back with a Custom maker and a "Custom" paper
        // name.
        var mine = Assert.Single(LabelsList.LoadAllLabels(), l => l.Name == "Mine");
        Assert.Equal(MfgEnum.Custom, mine.MfgEnum);
        Assert.Equal("Custom", mine.Mfg);
        Assert.Equal("Custom", mine.PaperName);

        Assert.True(LabelsList.DeleteLabelLayout(mine.Id));
        Assert.DoesNotContain(LabelsList.LoadAllLabels(), l => l.Name == "Mine");
        // Deleting the same id a second time returns false, and the starting layout is still
        // there.
        Assert.False(LabelsList.DeleteLabelLayout(mine.Id));
        Assert.NotNull(LabelsList.FindLayout(824));
    }

    [Fact]
    public void RecentFilesKeepTheNewestFirstAndDropRemovedPaths()
    {
        Assert.Empty(new MruCollection().RetrieveTheList());
        // The two seeded rows have fixed dates, with b newer than a.
        Execute("INSERT INTO Mru (full_path, last_used_date) VALUES (@p, '2020-01-01 10:00:00')", ("@p", "/labels/a.onl"));
        Execute("INSERT INTO Mru (full_path, last_used_date) VALUES (@p, '2021-01-01 10:00:00')", ("@p", "/labels/b.onl"));

        // Saving a path already in the list refreshes its date without adding a second row. As a
        // result, a comes first and b keeps its seeded date.
        MruCollection.SaveFileToMru("/labels/a.onl");
        var list = new MruCollection().RetrieveTheList();
        Assert.Equal(new[] { "/labels/a.onl", "/labels/b.onl" }, list.Select(i => i.FullFilePath));
        Assert.Equal("a.onl", list[0].FileName);
        Assert.Equal(new DateTime(2021, 1, 1, 10, 0, 0), list[1].LastUsedDate);

        MruCollection.RemoveFileFromMru("/labels/b.onl");
        Assert.Equal(new[] { "/labels/a.onl" }, new MruCollection().RetrieveTheList().Select(i => i.FullFilePath));
    }

    [Fact]
    public void RecentFileSavedUnderAnotherTimeSeparatorReadsBack()
    {
        // Saving under a culture whose time separator is "." must still produce a date that reads
        // back. The finally block restores the current culture so later tests keep their own
        // formatting.
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.DateTimeFormat.TimeSeparator = ".";
        var before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = culture;
        try
        {
            MruCollection.SaveFileToMru("/labels/c.onl");
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }

        var saved = Assert.Single(new MruCollection().RetrieveTheList());
        // The saved row's date must fall within the last minute.
        Assert.InRange(saved.LastUsedDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }

    [Fact]
    public void SettingsSurviveASaveAndLoad()
    {
        // On a fresh database, loading replaces the values set beforehand: WindowPlacement becomes
        // null and GridRowHeight becomes 200.
        UserSettings.WindowPlacement = "leftover";
        UserSettings.GridRowHeight = 1;
        UserSettings.LoadSettingsFromDatabase();
        Assert.Null(UserSettings.WindowPlacement);
        Assert.Equal(200, UserSettings.GridRowHeight);

        UserSettings.WindowPlacement = "1,-1,-1,-1,-1,10,20,800,600";
        UserSettings.GridRowHeight = 123.5;
        // The properties are reset after the save, so the following load proves that the values
        // came from the database.
        UserSettings.SaveUserSettingsToDatabase();
        UserSettings.WindowPlacement = null;
        UserSettings.GridRowHeight = 200;
        UserSettings.LoadSettingsFromDatabase();
        Assert.Equal("1,-1,-1,-1,-1,10,20,800,600", UserSettings.WindowPlacement);
        Assert.Equal(123.5, UserSettings.GridRowHeight);

        UserSettings.WindowPlacement = null;
        // A saved null WindowPlacement reads back as null, and the height keeps the 123.5 from the
        // earlier save.
        UserSettings.SaveUserSettingsToDatabase();
        UserSettings.LoadSettingsFromDatabase();
        Assert.Null(UserSettings.WindowPlacement);
        Assert.Equal(123.5, UserSettings.GridRowHeight);
    }
}
