/*
 * Entity Framework Core migration against WorkflowContext that keeps the link from Tracks to
 * DocumentCases under a new column name and removes columns from two tables. Up drops the Tracks
 * foreign key, renames its column and index from DocumentCaseId to NomenclatureId, drops six
 * string columns from DocumentCases and DivisionId from DepartmentOverrideVisaRightRules, then
 * recreates the key on the renamed column. Down runs the same steps in reverse order with the old
 * names. In both directions the foreign key is dropped first and added last, so it is recreated
 * under a name that matches the column it now uses.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Common.FileModels;
using DAL.Workflow.Common.Identity;
using DAL.Workflow.Common.OrganizationUnit;
using DAL.Workflow.Common.Other;
using DAL.Workflow.Common.Person;
using DAL.Workflow.DepartmentOverride;
using DAL.Workflow.DocumentRecord;
using DAL.Workflow.Post;
using DAL.Workflow.SantaArchive;
using DAL.Workflow.SantaArchive.Post;
using DAL.Workflow.Template;
using DAL.Workflow.Tracks;
using DAL.Workflow.TrustManage;
using DAL.Workflow.WorkPlan;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.Common.Dictionaries;
using DAL.Workflow.Common.Such;
using DAL.Workflow.SantaArchive.Register;
using DAL.Workflow.Tracks.AgencyEmployee;
using DAL.Workflow.Tracks.AnotherOut;
using DAL.Workflow.Tracks.Check;
using DAL.Workflow.Tracks.OutMessage;
using DAL.Workflow.Tracks.Rework;
using DAL.Workflow.Tracks.Telephone;
using DAL.Workflow.Tracks.ArchiveFormation;
using DAL.Workflow.Tracks.ReworkHistory;
using DAL.Workflow.Tracks.Message.Output;
using DAL.Workflow.Tracks.Message.Input;
using DAL.Workflow.Tracks.WriteOff;
using DAL.Workflow.SantaArchive.RegisterNomenclature;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20230719070144_updateDivisionForTrack")]
    public partial class updateDivisionForTrack : Migration
    {
        /// <summary>
        /// Applies the schema change. Values in Tracks.DocumentCaseId survive because the column is
        /// renamed rather than dropped and re-added, so existing tracks keep pointing at the same
        /// DocumentCases rows.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Removed before the rename; the last step of Up recreates it under a name built from
            // the new column name.
            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_DocumentCases_DocumentCaseId",
                table: "Tracks");

            migrationBuilder.RenameColumn(
                name: "DocumentCaseId",
                table: "Tracks",
                newName: "NomenclatureId");

            // Only the index name changes, keeping it in step with the renamed column; the index
            // and its entries are kept.
            migrationBuilder.RenameIndex(
                name: "IX_Tracks_DocumentCaseId",
                table: "Tracks",
                newName: "IX_Tracks_NomenclatureId");

            // Dropping these columns discards their stored values, so Down can only add them back
            // empty.
            migrationBuilder.DropColumn(
                name: "AgentCode",
                table: "DocumentCases");

            migrationBuilder.DropColumn(
                name: "BaseCaseIndex",
                table: "DocumentCases");

            migrationBuilder.DropColumn(
                name: "BriefIndex",
                table: "DocumentCases");

            migrationBuilder.DropColumn(
                name: "ChargeSubjectCode",
                table: "DocumentCases");

            migrationBuilder.DropColumn(
                name: "CollectionAgentCode",
                table: "DocumentCases");

            migrationBuilder.DropColumn(
                name: "DistributionCode",
                table: "DocumentCases");

            // The only column removed from DepartmentOverrideVisaRightRules; Down shows it held a
            // nullable int.
            migrationBuilder.DropColumn(
                name: "DivisionId",
                table: "DepartmentOverrideVisaRightRules");

            // With Restrict, a DocumentCases row still referenced by a Tracks row cannot be
            // deleted; this is the same delete rule that Down gives the old key.
            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_DocumentCases_NomenclatureId",
                table: "Tracks",
                column: "NomenclatureId",
                principalTable: "DocumentCases",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up: the new key must be dropped before NomenclatureId can be renamed back
            // to DocumentCaseId.
            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_DocumentCases_NomenclatureId",
                table: "Tracks");

            migrationBuilder.RenameColumn(
                name: "NomenclatureId",
                table: "Tracks",
                newName: "DocumentCaseId");

            migrationBuilder.RenameIndex(
                name: "IX_Tracks_NomenclatureId",
                table: "Tracks",
                newName: "IX_Tracks_DocumentCaseId");

            // Every restored column is nullable, so existing rows get null rather than the values
            // Up removed. Lengths are 50 for the code columns and 100 for the two index columns.
            migrationBuilder.AddColumn<string>(
                name: "AgentCode",
                table: "DocumentCases",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BaseCaseIndex",
                table: "DocumentCases",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BriefIndex",
                table: "DocumentCases",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ChargeSubjectCode",
                table: "DocumentCases",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CollectionAgentCode",
                table: "DocumentCases",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DistributionCode",
                table: "DocumentCases",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            // Restored as a nullable int; no foreign key or index is created for it here.
            migrationBuilder.AddColumn<int>(
                name: "DivisionId",
                table: "DepartmentOverrideVisaRightRules",
                type: "int",
                nullable: true);

            // Recreates the original key with the same Restrict delete rule, which returns the
            // schema to its state before Up.
            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_DocumentCases_DocumentCaseId",
                table: "Tracks",
                column: "DocumentCaseId",
                principalTable: "DocumentCases",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
