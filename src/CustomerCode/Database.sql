-- Tables of the usage database (SQL Server), as UerInformationDao, UseSoftRecordDao and
-- GetUserInformation read and write them.
CREATE DATABASE RoadSectionDesign;
GO
USE RoadSectionDesign;
GO
CREATE TABLE UserInformation (
    ID            INT IDENTITY(1,1) PRIMARY KEY,
    UserName      NVARCHAR(100) NOT NULL,
    FirstTime     NVARCHAR(50)  NULL,
    LastLoginTime NVARCHAR(50)  NULL,
    TestCount     NVARCHAR(20)  NULL,
    Type          NVARCHAR(50)  NULL,
    Comm          NVARCHAR(200) NULL,
    TestTime      NVARCHAR(50)  NULL,
    IP            NVARCHAR(50)  NULL,
    Province      NVARCHAR(50)  NULL,
    City          NVARCHAR(50)  NULL,
    DetailInfo    NVARCHAR(MAX) NULL,
    Version       NVARCHAR(20)  NULL,
    Legal         BIT NOT NULL DEFAULT 1
);
GO
CREATE TABLE UseSoftRecord (
    ID           INT IDENTITY(1,1) PRIMARY KEY,
    UserName     NVARCHAR(100) NOT NULL,
    RoadName     NVARCHAR(200) NULL,
    RedLines     FLOAT         NULL,
    RoadNum      INT           NULL,
    ComponentNum INT           NULL,
    DetailInfo   NVARCHAR(MAX) NULL,
    RoadRank     NVARCHAR(50)  NULL,
    Version      NVARCHAR(20)  NULL,
    UseTime      DATETIME      NULL
);
GO
