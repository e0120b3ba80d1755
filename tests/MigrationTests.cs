/*
 * Checks the EF Core migrations against a real MySQL server. The constructor creates a database
 * with a unique name, loads the earlier-state script into it and builds the context through the
 * design-time factory. Dispose drops that database again. Each test runs the migrator and then
 * reads rows, columns and keys back through Query, which joins first-column values with spaces so
 * that each assertion compares a single string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using MySqlConnector;
using Xunit;

namespace Migrations.Workflow.Tests
{
    // Each test loads the earlier state into a database of its own, on the server that README names.
    public class MigrationTests : IDisposable
    {
        private readonly string _connectionString;
        private readonly WorkflowContext _context;

        public MigrationTests()
        {
            // Format N gives the GUID as 32 hex digits without hyphens, so the name can be used
            // unquoted in CREATE and DROP DATABASE.
            var builder = new MySqlConnectionStringBuilder(WorkflowContextFactory.DefaultConnection)
            {
                Database = "WorkflowTest_" + Guid.NewGuid().ToString("N")
            };
            _connectionString = builder.ConnectionString;
            // The database does not exist yet, so this statement connects to the server without
            // selecting one.
            Execute("CREATE DATABASE " + builder.Database, withDatabase: false);
            Execute(File.ReadAllText("before-updateDivisionForTrack.sql"));
            _context = new WorkflowContextFactory().CreateDbContext(new[] { _connectionString });
        }

        public void Dispose()
        {
            _context.Dispose();
            // The context is disposed before its database is dropped, and the drop again connects
            // without a database.
            Execute("DROP DATABASE " + new MySqlConnectionStringBuilder(_connectionString).Database, withDatabase: false);
        }

        [Fact]
        public void UpdateToLatestRenamesTheTrackColumnAndDropsTheOthers()
        {
            _context.GetService<IMigrator>().Migrate();

            // IFNULL turns a missing reference into an empty string, so track 4 shows as 4: with
            // nothing after the colon.
            Assert.Equal("1:1 2:2 3:1 4:", Query("SELECT CONCAT(Id, ':', IFNULL(NomenclatureId, '')) FROM Tracks ORDER BY Id"));
            Assert.Equal("Id:NO NomenclatureId:YES", Columns("Tracks"));
            Assert.Equal("FK_Tracks_DocumentCases_NomenclatureId IX_Tracks_NomenclatureId PRIMARY", Keys("Tracks"));
            // Track 2 still refers to document case 2, so the foreign key rejects the delete and
            // Execute throws.
            Assert.Throws<MySqlException>(() => Execute("DELETE FROM DocumentCases WHERE Id = 2"));
            Assert.Equal("Id:NO", Columns("DocumentCases"));
            Assert.Equal("Id:NO", Columns("DepartmentOverrideVisaRightRules"));
            Assert.Equal("20230719070144_updateDivisionForTrack 20250323131437_ModifyTableWF_RequestTypeClosingExceptions",
                Query("SELECT MigrationId FROM __EFMigrationsHistory ORDER BY MigrationId"));
        }

        [Fact]
        public void RollBackToZeroRestoresTheEarlierSchema()
        {
            var migrator = _context.GetService<IMigrator>();
            migrator.Migrate();
            // Targeting InitialDatabase reverts every applied migration in reverse order.
            migrator.Migrate(Migration.InitialDatabase);

            Assert.Equal("1:1 2:2 3:1 4:", Query("SELECT CONCAT(Id, ':', IFNULL(DocumentCaseId, '')) FROM Tracks ORDER BY Id"));
            Assert.Equal("Id:NO DocumentCaseId:YES", Columns("Tracks"));
            Assert.Equal("FK_Tracks_DocumentCases_DocumentCaseId IX_Tracks_DocumentCaseId PRIMARY", Keys("Tracks"));
            Assert.Equal("Id:NO AgentCode:YES BaseCaseIndex:YES BriefIndex:YES ChargeSubjectCode:YES CollectionAgentCode:YES DistributionCode:YES",
                Columns("DocumentCases"));
            Assert.Equal("Id:NO DivisionId:YES", Columns("DepartmentOverrideVisaRightRules"));
            // CONCAT_WS skips NULLs, so the joined text is empty only when all six columns are
            // NULL or empty in a row.
            Assert.Equal("0", Query("SELECT COUNT(*) FROM DocumentCases WHERE CONCAT_WS('', AgentCode, BaseCaseIndex, BriefIndex, ChargeSubjectCode, CollectionAgentCode, DistributionCode) <> ''"));
            // COUNT of a column counts only its non-NULL values.
            Assert.Equal("0", Query("SELECT COUNT(DivisionId) FROM DepartmentOverrideVisaRightRules"));
            Assert.Equal("0", Query("SELECT COUNT(*) FROM __EFMigrationsHistory"));
        }

        /// <summary>
        /// Lists columns as name:nullable in table order, for example Id:NO.
        /// </summary>
        private string Columns(string table) => Query(
            "SELECT CONCAT(COLUMN_NAME, ':', IS_NULLABLE) FROM information_schema.COLUMNS"
            + " WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION", table);

        // Index and foreign key names, sorted.
        private string Keys(string table) => Query(
            "SELECT INDEX_NAME AS Name FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table"
            + " UNION SELECT CONSTRAINT_NAME FROM information_schema.REFERENTIAL_CONSTRAINTS"
            + " WHERE CONSTRAINT_SCHEMA = DATABASE() AND TABLE_NAME = @table ORDER BY Name", table);

        /// <summary>
        /// Opens a fresh connection for each call and returns the first column of every row joined
        /// by spaces, so no rows give an empty string. The table parameter is always bound, and is
        /// NULL when a query does not use it.
        /// </summary>
        private string Query(string sql, string table = null)
        {
            using var connection = new MySqlConnection(_connectionString);
            connection.Open();
            using var command = new MySqlCommand(sql, connection);
            command.Parameters.AddWithValue("@table", table);
            using var reader = command.ExecuteReader();
            var values = new List<string>();
            while (reader.Read())
            {
                values.Add(reader.GetValue(0).ToString());
            }
            return string.Join(" ", values);
        }

        private void Execute(string sql, bool withDatabase = true)
        {
            var builder = new MySqlConnectionStringBuilder(_connectionString);
            if (!withDatabase)
            {
                // An empty database name leaves the connection on the server alone, which CREATE
                // and DROP DATABASE need.
                builder.Database = "";
            }
            using var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            new MySqlCommand(sql, connection).ExecuteNonQuery();
        }
    }
}
