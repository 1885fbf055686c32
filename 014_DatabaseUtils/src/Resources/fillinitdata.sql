--# Filling initial settings
USE [$(db_name)]
GO
INSERT INTO [dbo].[global_settings] ([configuration_name], [configuration_value]) VALUES (N'scs_version', $(scs_version))
INSERT INTO [dbo].[global_settings] ([configuration_name], [configuration_value]) VALUES (N'upgrade_status', N'')
INSERT INTO [dbo].[global_settings] ([configuration_name], [configuration_value]) VALUES (N'ad_integration', N'0')
GO
