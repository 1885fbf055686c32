--# Upgrading database from 8.0 to 8.1
USE [$(db_name)]
GO
UPDATE [dbo].[global_settings] SET [configuration_value] = N'8.1' WHERE [configuration_name] = N'scs_version'
GO
