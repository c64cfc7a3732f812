-- The tables of the product's database that the shell's services read and write (SQL Server; SQLite runs it too).
CREATE TABLE Company (CompanyName NVARCHAR(200), Version NVARCHAR(50), Currency NVARCHAR(3));
CREATE TABLE DataActivity (ActivityType NVARCHAR(50), EntityType NVARCHAR(50), Name NVARCHAR(200), EntityId INT, ActivityDate DATETIME);
CREATE TABLE DeadlockPrevention (EntityType NVARCHAR(50), EntityId INT, UserName NVARCHAR(200), LockDate DATETIME);
