-- The shared database of users and companies, in MariaDB's dialect: it runs behind the SQL Server stand-in of stubs/.
-- Parameters share their columns' names, so columns are always named through their table's alias.
CREATE TABLE Users (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(100) NOT NULL,
    Password VARCHAR(100) COLLATE utf8mb4_bin,
    CompanyCode VARCHAR(20),
    ModifiedBy INT
);

CREATE TABLE Companies (
    CompanyCode VARCHAR(20) PRIMARY KEY,
    ConnectionString VARCHAR(500) NOT NULL
);

DELIMITER //

CREATE PROCEDURE UserLogin(UserName VARCHAR(100), Password VARCHAR(100), CompanyCode VARCHAR(20))
BEGIN
    DECLARE found INT;
    SELECT MIN(u.Id) INTO found FROM Users u
    WHERE u.UserName = UserName AND u.Password = Password AND u.CompanyCode = CompanyCode;
    SELECT IF(found IS NULL, 401, 200) AS Code, IF(found IS NULL, 'invalid user name, password or company', 'success') AS Message;
    SELECT u.Id, u.UserName, u.ModifiedBy FROM Users u WHERE u.Id = found;
END //

CREATE PROCEDURE UserSelectAll(`Offset` INT, `Limit` INT, Search VARCHAR(100))
BEGIN
    SELECT u.Id, u.UserName, u.ModifiedBy FROM Users u
    WHERE IFNULL(Search, '') = '' OR INSTR(u.UserName, Search) > 0
    ORDER BY u.Id LIMIT `Limit` OFFSET `Offset`;
    SELECT COUNT(*) FROM Users u WHERE IFNULL(Search, '') = '' OR INSTR(u.UserName, Search) > 0;
END //

CREATE PROCEDURE UserById(Id INT)
BEGIN
    SELECT IF(COUNT(*) > 0, 200, 404) AS Code, IF(COUNT(*) > 0, 'success', 'user not found') AS Message FROM Users u WHERE u.Id = Id;
    SELECT u.Id, u.UserName, u.ModifiedBy FROM Users u WHERE u.Id = Id;
END //

CREATE PROCEDURE UsersUpsert(Id INT, UserName VARCHAR(100), ModifiedBy INT)
BEGIN
    IF Id IS NULL THEN
        INSERT INTO Users (UserName) VALUES (UserName);
        SET Id = LAST_INSERT_ID();
    ELSE
        UPDATE Users u SET u.UserName = UserName, u.ModifiedBy = ModifiedBy WHERE u.Id = Id;
    END IF;
    CALL UserById(Id);
END //

CREATE PROCEDURE UserDelete(Id INT)
BEGIN
    DELETE u FROM Users u WHERE u.Id = Id;
    SELECT ROW_COUNT() > 0 AS Deleted;
END //

CREATE PROCEDURE GetConnectionString(CompanyCode VARCHAR(20))
BEGIN
    SELECT c.ConnectionString FROM Companies c WHERE c.CompanyCode = CompanyCode;
END //

DELIMITER ;
