--# Setting the database version
USE [$(db_name)]
GO
UPDATE [dbo].[global_settings] SET [configuration_value] = $(scs_version) WHERE [configuration_name] = N'scs_version'
GO
