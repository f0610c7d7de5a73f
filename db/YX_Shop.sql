-- YX member module: SQL Server schema (T-SQL). GO separates the batches.
CREATE TABLE YX_UserInfo (
    YX_UserID int IDENTITY(1,1) PRIMARY KEY,
    YX_User nvarchar(50) NOT NULL,
    YX_UserRank int NOT NULL DEFAULT 1,
    YX_UserPassWd nvarchar(50) NOT NULL DEFAULT '',
    YX_UserTname nvarchar(50) NOT NULL DEFAULT '',
    YX_UserPwdQuestion nvarchar(50) NOT NULL DEFAULT '',
    YX_UserAnswer nvarchar(50) NOT NULL DEFAULT '',
    YX_UserEmail nvarchar(100) NOT NULL DEFAULT '',
    YX_UserAddr nvarchar(200) NOT NULL DEFAULT '',
    YX_UserBrithday nvarchar(50) NOT NULL DEFAULT '',
    YX_UserHttp nvarchar(100) NOT NULL DEFAULT '',
    YX_Mobel nvarchar(50) NOT NULL DEFAULT '',
    YX_UserMSN nvarchar(100) NOT NULL DEFAULT '',
    YX_UserCode nvarchar(20) NOT NULL DEFAULT '',
    YX_UserQQ nvarchar(20) NOT NULL DEFAULT '',
    YX_UserTel nvarchar(50) NOT NULL DEFAULT '',
    YX_Fax nvarchar(50) NOT NULL DEFAULT '',
    YX_UserSex int NOT NULL DEFAULT 0,
    YX_JF int NOT NULL DEFAULT 0,
    YX_Area nvarchar(50) NOT NULL DEFAULT '0,0',
    YX_sfz nvarchar(50) NOT NULL DEFAULT '',
    YX_SFZpic nvarchar(200) NOT NULL DEFAULT '',
    YX_ShopOkDay int NOT NULL DEFAULT 0,
    YX_ShopTime datetime NULL,
    YX_Authentication int NOT NULL DEFAULT 0,
    YX_Money float NOT NULL DEFAULT 0,
    YX_SHE int NOT NULL DEFAULT 0,
    YX_DJ int NOT NULL DEFAULT 0,
    yx_sf int NOT NULL DEFAULT 0,
    yx_cs int NOT NULL DEFAULT 0
)
GO
CREATE TABLE YX_UserRank (
    YX_ID int NOT NULL PRIMARY KEY,
    YX_Rankname nvarchar(50) NOT NULL,
    YX_Zk float NOT NULL DEFAULT 10,
    YX_SJMoney float NOT NULL DEFAULT 0,
    YX_SFSJ int NOT NULL DEFAULT 0,
    YX_MaxMoney float NOT NULL DEFAULT 0
)
GO
INSERT INTO YX_UserRank (YX_ID, YX_Rankname, YX_Zk, YX_SJMoney, YX_SFSJ, YX_MaxMoney) VALUES (1, N'注册会员', 10, 0, 0, 0);
INSERT INTO YX_UserRank (YX_ID, YX_Rankname, YX_Zk, YX_SJMoney, YX_SFSJ, YX_MaxMoney) VALUES (2, N'店铺会员', 10, 0, 0, 0);
GO
CREATE TABLE YX_area (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_parentID int NOT NULL DEFAULT 0,
    YX_areaName nvarchar(50) NOT NULL
)
GO
-- YX_ProDZ: one discount per member rank, comma-separated, in rank order
CREATE TABLE YX_Product (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_ProDZ nvarchar(500) NOT NULL DEFAULT '10,10',
    yx_sf int NOT NULL DEFAULT 0,
    yx_cs int NOT NULL DEFAULT 0
)
GO
CREATE TABLE YX_ProductClass (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_ClassName nvarchar(50) NOT NULL
)
GO
-- gift redemptions: YX_LpStat 0 open, 1 sent
CREATE TABLE YX_OKJp (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_User nvarchar(50) NOT NULL,
    YX_LpName nvarchar(100) NOT NULL,
    YX_LpStat int NOT NULL DEFAULT 0
)
GO
CREATE TABLE Yx_Messages (
    Yx_ID int IDENTITY(1,1) PRIMARY KEY,
    Yx_UserName nvarchar(50),
    Yx_Title nvarchar(50),
    Yx_Content nvarchar(300),
    Yx_SendID int
)
GO
CREATE TABLE YX_Collection (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_User nvarchar(50) NOT NULL,
    YX_ProName nvarchar(100) NOT NULL
)
GO
CREATE TABLE YX_Shop (
    YX_SHOPUserID int NOT NULL,
    YX_SHOPuser nvarchar(50) NOT NULL,
    YX_SHOPFlag int NOT NULL DEFAULT 0,
    YX_shopTemplate int NOT NULL DEFAULT 0
)
GO
CREATE TABLE YX_shopTemplate (
    YX_ID int IDENTITY(1,1) PRIMARY KEY,
    YX_default int NOT NULL DEFAULT 0
)
GO
INSERT INTO YX_shopTemplate (YX_default) VALUES (1)
GO
-- the forums' user tables, kept in step with the members
CREATE TABLE DNT_users (
    uid int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    password nvarchar(50) NOT NULL DEFAULT ''
)
GO
CREATE TABLE bbs_user (
    id int IDENTITY(1,1) PRIMARY KEY,
    name varchar(50), password varchar(50), sex int, email varchar(50), face varchar(50),
    roleid int, power int, experience int, lastip varchar(50), islock int, money int,
    lasttime datetime, jointime datetime, isactivated int
)
GO
-- @id: a list of YX_UserID, comma-separated
CREATE PROCEDURE DeleteUser @id varchar(8000) AS
DELETE FROM YX_UserInfo WHERE CHARINDEX(CONCAT(',', YX_UserID, ','), CONCAT(',', @id, ',')) > 0
GO
-- a new rank's discount for every product
CREATE PROCEDURE UpProductDZ @Pro_DZ varchar(50) AS
UPDATE YX_Product SET YX_ProDZ = CONCAT(YX_ProDZ, ',', @Pro_DZ)
GO
