/*
 * Runs the SqlClient example script and checks the lines it prints. These cover DataHandle's
 * insert, dataset, table and reader queries, count, field lookups, update, delete and error
 * report, and DataStoreHandle's procedure calls.
 */
using System.Diagnostics;
using Xunit;

namespace Telrevex.Tests;

/// <summary>The SqlClient flavour of Prirolor.DataHandle, through its example against the SQL Server stand-in.</summary>
public class SqlClientExampleTests
{
    /// <summary>
    /// Lazy runs the script at most once for both tests, reading all standard output before waiting
    /// for exit and splitting it on newlines.
    /// </summary>
    private static readonly Lazy<string[]> Output = new(() =>
    {
        string repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        var run = Process.Start(new ProcessStartInfo("bash", Path.Combine(repo, "examples/SqlClientExample/run.sh")) { RedirectStandardOutput = true });
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        return output.Split('\n');
    });

    [Fact]
    public void DataHandle_InsertsSelectsCountsUpdatesAndDeletes()
    {
        // The first eleven lines must come in exactly this order. For example, the price>=12
        // dataset lists rows in ascending price order: 12, 25, 30.
        Assert.Equal(new[] {
            "insert: 1",
            "dataset price>=12: 2,Emma,12;1,Dune,25;3,Ulysses,30;",
            "datatable price=30: 3,Ulysses,30;",
            "reader top 2 by price: Ulysses;Dune;",
            "count: 4",
            "field title of the dearest: Ulysses",
            "update: 1",
            "field title at 15: Emma",
            "delete: 1",
            "has Walden: False",
            "error: System.Data.SqlClient.SqlException (0x80131904): no such table: Missing" }, Output.Value.Take(11));
    }

    [Fact]
    public void DataStoreHandle_RunsAProcedureWithInputAndOutputParameters()
    {
        // Procedure lines are only checked for presence anywhere in the output.
        Assert.Contains("procedure non-query total: 3", Output.Value);
        Assert.Contains("procedure dataset: Ulysses,30; total: 1", Output.Value);
        Assert.Contains("procedure reader: Dune;Ulysses; total: 2", Output.Value);
    }
}
