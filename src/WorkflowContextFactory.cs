using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Migrations.Workflow
{
    /// <summary>
    /// Creates the context for dotnet ef. The connection string is the first argument after --;
    /// without one, the local server that README sets up is used.
    /// </summary>
    public class WorkflowContextFactory : IDesignTimeDbContextFactory<WorkflowContext>
    {
        public const string DefaultConnection = "Server=localhost;Database=Workflow;User=workflow;Password=workflow";

        public WorkflowContext CreateDbContext(string[] args)
        {
            var connectionString = args.Length > 0 ? args[0] : DefaultConnection;
            var options = new DbContextOptionsBuilder<WorkflowContext>()
                .UseMySql(connectionString, ServerVersion.AutoDetect(connectionString))
                .Options;
            return new WorkflowContext(options);
        }
    }
}
