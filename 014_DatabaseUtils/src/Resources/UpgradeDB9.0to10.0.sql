--# Upgrading database from 9.0 to 10.0
USE [$(db_name)]
GO
IF NOT EXISTS (SELECT 1 FROM [dbo].[global_settings] WHERE [configuration_name] = N'ad_integration') INSERT INTO [dbo].[global_settings] ([configuration_name], [configuration_value]) VALUES (N'ad_integration', N'0')
GO
UPDATE [dbo].[global_settings] SET [configuration_value] = N'10.0' WHERE [configuration_name] = N'scs_version'
GO
