--# Creating database $(db_name)
CREATE DATABASE [$(db_name)]
GO
