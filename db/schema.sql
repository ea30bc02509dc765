-- Tables and stored procedures of the accommodation site, for MariaDB. Each procedure is the one
-- that AccomodationData calls by name; result columns carry AccomodationProperty's member names.
-- Load into an empty database: mariadb DBNAME < db/schema.sql

CREATE TABLE admin (
  AdminUsername VARCHAR(100) PRIMARY KEY,
  AdminPassword VARCHAR(100) NOT NULL,
  AdminEmailid VARCHAR(255) NOT NULL
);
INSERT INTO admin VALUES ('admin', 'admin123', 'admin@example.com');

DELIMITER //

CREATE PROCEDURE CheckAdminLogin(Uname VARCHAR(100), Pass VARCHAR(100))
  SELECT a.* FROM admin a WHERE a.AdminUsername = Uname AND a.AdminPassword = Pass //

CREATE PROCEDURE ChangePasswordAdmin(UName VARCHAR(100), Password VARCHAR(100))
  UPDATE admin a SET a.AdminPassword = Password WHERE a.AdminUsername = UName //

CREATE PROCEDURE CheckAdminEmail(Email VARCHAR(255))
  SELECT a.* FROM admin a WHERE a.AdminEmailid = Email //

DELIMITER ;
