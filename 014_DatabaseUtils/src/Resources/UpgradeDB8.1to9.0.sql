--# Upgrading database from 8.1 to 9.0
USE [$(db_name)]
GO
IF NOT EXISTS (SELECT 1 FROM [dbo].[global_settings] WHERE [configuration_name] = N'upgrade_status') INSERT INTO [dbo].[global_settings] ([configuration_name], [configuration_value]) VALUES (N'upgrade_status', N'')
GO
UPDATE [dbo].[global_settings] SET [configuration_value] = N'9.0' WHERE [configuration_name] = N'scs_version'
GO
