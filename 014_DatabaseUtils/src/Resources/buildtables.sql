--# Creating tables
USE [$(db_name)]
GO
CREATE TABLE [dbo].[global_settings] (
    [configuration_name] NVARCHAR(256) NOT NULL PRIMARY KEY,
    [configuration_value] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[csti_users] (
    [user_id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [user_sid] NVARCHAR(256) NOT NULL
)
GO
CREATE TABLE [dbo].[csti_privileges] (
    [user_id] INT NOT NULL,
    [resource_id] INT NOT NULL,
    [privilege] INT NOT NULL
)
GO
