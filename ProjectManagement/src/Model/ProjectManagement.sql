-- SQLite schema of the project management module's tables.
CREATE TABLE Projects (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    TenantId nvarchar(255) NOT NULL,
    ProjectName nvarchar(255) NOT NULL,
    ProjectDescription nvarchar(4000) NULL,
    StartDate datetime NOT NULL,
    EndDate datetime NULL,
    Status bit NOT NULL,
    CreatedBy nvarchar(255) NULL,
    CreatedOn datetime NOT NULL,
    UpdatedBy nvarchar(255) NULL,
    UpdatedOn datetime NULL,
    ProjectOwner nvarchar(255) NULL,
    Type nvarchar(255) NULL
);

CREATE TABLE ProjectTasks (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    TenantId nvarchar(255) NOT NULL,
    ProjectId uniqueidentifier NOT NULL REFERENCES Projects (Id),
    TaskName nvarchar(255) NOT NULL,
    TaskDescription nvarchar(4000) NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    Status bit NOT NULL,
    CreatedBy nvarchar(255) NULL,
    CreatedOn datetime NOT NULL,
    UpdatedBy nvarchar(255) NULL,
    UpdatedOn datetime NULL
);

CREATE TABLE EmployeeTasks (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    ProjectTaskId uniqueidentifier NOT NULL REFERENCES ProjectTasks (Id),
    EmployeeId nvarchar(255) NOT NULL,
    TaskStatus nvarchar(50) NULL,
    TenantId nvarchar(255) NOT NULL,
    CreatedBy nvarchar(255) NULL,
    CreatedOn datetime NOT NULL,
    UpdatedBy nvarchar(255) NULL,
    UpdatedOn datetime NULL,
    Status bit NOT NULL
);
