-- Tables and stored procedures of the accommodation site, for MariaDB. Each procedure is the one
-- that AccomodationData calls by name; result columns carry AccomodationProperty's member names.
-- Load into an empty database: mariadb DBNAME < db/schema.sql

CREATE TABLE admin (
  AdminUsername VARCHAR(100) PRIMARY KEY,
  AdminPassword VARCHAR(100) NOT NULL,
  AdminEmailid VARCHAR(255) NOT NULL
);
INSERT INTO admin VALUES ('admin', 'admin123', 'admin@example.com');

CREATE TABLE users (
  userid INT AUTO_INCREMENT PRIMARY KEY,
  user_role VARCHAR(50), username VARCHAR(100), password VARCHAR(100), firstname VARCHAR(100),
  lastname VARCHAR(100), gender VARCHAR(20), dob DATETIME, address TEXT, countryname VARCHAR(100),
  statename VARCHAR(100), cityname VARCHAR(100), pincode DOUBLE, mobile DOUBLE, email_id VARCHAR(255),
  seq_que VARCHAR(255), seq_ans VARCHAR(255), profile_image VARCHAR(255), status BOOLEAN, reg_date DATETIME
);
CREATE TABLE feedback (
  fbid INT AUTO_INCREMENT PRIMARY KEY, username VARCHAR(100), email VARCHAR(255), fmsg TEXT, fmsgdate DATETIME
);
CREATE TABLE reply (
  rid INT AUTO_INCREMENT PRIMARY KEY, fbid INT, username VARCHAR(100), rmsg TEXT, rmsgdate DATETIME
);
CREATE TABLE agents (
  agentid INT AUTO_INCREMENT PRIMARY KEY,
  a_name VARCHAR(100), a_city VARCHAR(100), a_state VARCHAR(100), a_country VARCHAR(100),
  a_mobile VARCHAR(20), a_email VARCHAR(255), a_image VARCHAR(255)
);
CREATE TABLE property_type (ptype_id INT AUTO_INCREMENT PRIMARY KEY, property_type VARCHAR(100));
CREATE TABLE property_category (
  pcategory_id INT AUTO_INCREMENT PRIMARY KEY, ptype_id INT, category_name VARCHAR(100)
);
CREATE TABLE country (country_id INT AUTO_INCREMENT PRIMARY KEY, countryname VARCHAR(100));
CREATE TABLE state (state_id INT AUTO_INCREMENT PRIMARY KEY, country_id INT, statename VARCHAR(100));
CREATE TABLE city (city_id INT AUTO_INCREMENT PRIMARY KEY, state_id INT, cityname VARCHAR(100));
CREATE TABLE ads_plan (
  plan_id INT AUTO_INCREMENT PRIMARY KEY, plan_name VARCHAR(100), plan_amount DOUBLE, plan_validity DOUBLE
);

DELIMITER //

CREATE PROCEDURE CheckAdminLogin(Uname VARCHAR(100), Pass VARCHAR(100))
  SELECT a.* FROM admin a WHERE a.AdminUsername = Uname AND a.AdminPassword = Pass //

CREATE PROCEDURE ChangePasswordAdmin(UName VARCHAR(100), Password VARCHAR(100))
  UPDATE admin a SET a.AdminPassword = Password WHERE a.AdminUsername = UName //

CREATE PROCEDURE CheckAdminEmail(Email VARCHAR(255))
  SELECT a.* FROM admin a WHERE a.AdminEmailid = Email //

-- Agents
CREATE PROCEDURE InsertAgents(Name VARCHAR(100), ACity VARCHAR(100), AState VARCHAR(100),
    ACountry VARCHAR(100), AMobile VARCHAR(20), AEmail VARCHAR(255), AImage VARCHAR(255))
  INSERT INTO agents (a_name, a_city, a_state, a_country, a_mobile, a_email, a_image)
  VALUES (Name, ACity, AState, ACountry, AMobile, AEmail, AImage) //

CREATE PROCEDURE GetAgents() SELECT a.* FROM agents a //

CREATE PROCEDURE DeleteAgent(AID INT) DELETE FROM agents WHERE agentid = AID //

-- Property types and categories; a category is tied to the type named by PType.
CREATE PROCEDURE GetPropertyType() SELECT t.* FROM property_type t //

CREATE PROCEDURE InsertPropertyType(PType VARCHAR(100))
  INSERT INTO property_type (property_type) VALUES (PType) //

CREATE PROCEDURE UpdatePropertyType(PTypeId INT, PType VARCHAR(100))
  UPDATE property_type t SET t.property_type = PType WHERE t.ptype_id = PTypeId //

CREATE PROCEDURE DeletePropertyType(PTypeId INT) DELETE FROM property_type WHERE ptype_id = PTypeId //

CREATE PROCEDURE InsertPropertyCategory(PType VARCHAR(100), PCategory VARCHAR(100))
  INSERT INTO property_category (ptype_id, category_name)
  SELECT t.ptype_id, PCategory FROM property_type t WHERE t.property_type = PType //

CREATE PROCEDURE UpdatePropertyCategory(PCId INT, PType VARCHAR(100), PCategory VARCHAR(100))
  UPDATE property_category c JOIN property_type t ON t.property_type = PType
  SET c.ptype_id = t.ptype_id, c.category_name = PCategory WHERE c.pcategory_id = PCId //

CREATE PROCEDURE DeletePropertyCategory(PCId INT) DELETE FROM property_category WHERE pcategory_id = PCId //

CREATE PROCEDURE GetPropertyCategory()
  SELECT c.*, t.property_type FROM property_category c JOIN property_type t ON t.ptype_id = c.ptype_id //

CREATE PROCEDURE GetPropertyCategorybyType(PType VARCHAR(100))
  SELECT c.*, t.property_type FROM property_category c JOIN property_type t ON t.ptype_id = c.ptype_id
  WHERE t.property_type = PType //

-- Locations: country > state > city, each added under its parent's name.
CREATE PROCEDURE GetCountries() SELECT c.* FROM country c //

CREATE PROCEDURE InsertCountry(CName VARCHAR(100)) INSERT INTO country (countryname) VALUES (CName) //

CREATE PROCEDURE DeleteCountry(Cid INT) DELETE FROM country WHERE country_id = Cid //

CREATE PROCEDURE GetStates()
  SELECT s.*, c.countryname FROM state s JOIN country c ON c.country_id = s.country_id //

CREATE PROCEDURE GetStateByCountry(CName VARCHAR(100))
  SELECT s.*, c.countryname FROM state s JOIN country c ON c.country_id = s.country_id
  WHERE c.countryname = CName //

CREATE PROCEDURE InsertState(CName VARCHAR(100), SName VARCHAR(100))
  INSERT INTO state (country_id, statename) SELECT c.country_id, SName FROM country c WHERE c.countryname = CName //

CREATE PROCEDURE DeleteState(Sid INT) DELETE FROM state WHERE state_id = Sid //

CREATE PROCEDURE GetCities()
  SELECT ct.*, s.statename, c.countryname FROM city ct
  JOIN state s ON s.state_id = ct.state_id JOIN country c ON c.country_id = s.country_id //

CREATE PROCEDURE InsertCity(CName VARCHAR(100), SName VARCHAR(100), CTName VARCHAR(100))
  INSERT INTO city (state_id, cityname)
  SELECT s.state_id, CTName FROM state s JOIN country c ON c.country_id = s.country_id
  WHERE c.countryname = CName AND s.statename = SName //

CREATE PROCEDURE DeleteCity(CTid INT) DELETE FROM city WHERE city_id = CTid //

CREATE PROCEDURE GetCitiesbyState(SName VARCHAR(100))
  SELECT ct.*, s.statename FROM city ct JOIN state s ON s.state_id = ct.state_id WHERE s.statename = SName //

-- Ad plans
CREATE PROCEDURE GetAdsPlan() SELECT p.* FROM ads_plan p //

CREATE PROCEDURE InsertAdsPlan(plan_name VARCHAR(100), plan_amount DOUBLE, plan_validity DOUBLE)
  INSERT INTO ads_plan (plan_name, plan_amount, plan_validity) VALUES (plan_name, plan_amount, plan_validity) //

CREATE PROCEDURE UpdateAdsPlan(PlanId INT, plan_name VARCHAR(100), plan_amount DOUBLE, plan_validity DOUBLE)
  UPDATE ads_plan p SET p.plan_name = plan_name, p.plan_amount = plan_amount, p.plan_validity = plan_validity
  WHERE p.plan_id = PlanId //

CREATE PROCEDURE DeleteAdsPlan(PlanId INT) DELETE FROM ads_plan WHERE plan_id = PlanId //

CREATE PROCEDURE GetAdsPlanName(PlanId INT) SELECT p.* FROM ads_plan p WHERE p.plan_id = PlanId //

-- Users: registration, sign-in, passwords, profile, administration
CREATE PROCEDURE CheckUserName(UName VARCHAR(100))
  SELECT EXISTS(SELECT 1 FROM users u WHERE u.username = UName) //

CREATE PROCEDURE CheckUserEmail(Email VARCHAR(255))
  SELECT EXISTS(SELECT 1 FROM users u WHERE u.email_id = Email) //

CREATE PROCEDURE RegisterUser(user_role VARCHAR(50), username VARCHAR(100), password VARCHAR(100),
    firstname VARCHAR(100), lastname VARCHAR(100), gender VARCHAR(20), dob DATETIME, address TEXT,
    countryname VARCHAR(100), statename VARCHAR(100), cityname VARCHAR(100), pincode DOUBLE, mobile DOUBLE,
    email_id VARCHAR(255), seq_que VARCHAR(255), seq_ans VARCHAR(255), profile_image VARCHAR(255),
    status BOOLEAN, reg_date DATETIME)
  INSERT INTO users (user_role, username, password, firstname, lastname, gender, dob, address, countryname,
    statename, cityname, pincode, mobile, email_id, seq_que, seq_ans, profile_image, status, reg_date)
  VALUES (user_role, username, password, firstname, lastname, gender, dob, address, countryname,
    statename, cityname, pincode, mobile, email_id, seq_que, seq_ans, profile_image, status, reg_date) //

CREATE PROCEDURE UserLoginData(UName VARCHAR(100), Password VARCHAR(100))
  SELECT u.* FROM users u WHERE u.username = UName AND u.password = Password //

CREATE PROCEDURE CheckUserStatus(UName VARCHAR(100), Password VARCHAR(100))
  SELECT u.status FROM users u WHERE u.username = UName AND u.password = Password //

CREATE PROCEDURE ChangePasswordUser(UName VARCHAR(100), Password VARCHAR(100))
  UPDATE users u SET u.password = Password WHERE u.username = UName //

CREATE PROCEDURE CheckEmail(Email VARCHAR(255)) SELECT u.* FROM users u WHERE u.email_id = Email //

CREATE PROCEDURE GetUserProfile(UID INT) SELECT u.* FROM users u WHERE u.userid = UID //

CREATE PROCEDURE UpdateUserProfile(Uid INT, Fname VARCHAR(100), Lname VARCHAR(100), Gender VARCHAR(20),
    Dob DATETIME, Address TEXT, Cname VARCHAR(100), Sname VARCHAR(100), CTname VARCHAR(100), Pincode DOUBLE,
    Mobile DOUBLE, Email VARCHAR(255), UImg VARCHAR(255))
  UPDATE users u SET u.firstname = Fname, u.lastname = Lname, u.gender = Gender, u.dob = Dob,
    u.address = Address, u.countryname = Cname, u.statename = Sname, u.cityname = CTname,
    u.pincode = Pincode, u.mobile = Mobile, u.email_id = Email, u.profile_image = UImg
  WHERE u.userid = Uid //

CREATE PROCEDURE GetAllUserList() SELECT u.* FROM users u //

CREATE PROCEDURE GetUserDetail(UID INT) SELECT u.* FROM users u WHERE u.userid = UID //

CREATE PROCEDURE BlockUser(UID INT) UPDATE users u SET u.status = 0 WHERE u.userid = UID //

CREATE PROCEDURE UnBlockUser(UID INT) UPDATE users u SET u.status = 1 WHERE u.userid = UID //

-- Feedback and replies
CREATE PROCEDURE InsertFeedback(username VARCHAR(100), email VARCHAR(255), fmsg TEXT, fmsgdate DATETIME)
  INSERT INTO feedback (username, email, fmsg, fmsgdate) VALUES (username, email, fmsg, fmsgdate) //

CREATE PROCEDURE GetFeedback() SELECT f.* FROM feedback f ORDER BY f.fmsgdate DESC, f.fbid DESC //

CREATE PROCEDURE GetFeedBackbyFID(FID INT) SELECT f.* FROM feedback f WHERE f.fbid = FID //

CREATE PROCEDURE DeleteFeedback(FBID INT) DELETE FROM feedback WHERE feedback.fbid = FBID //

CREATE PROCEDURE InsertReply(FID INT, Uname VARCHAR(100), Msg TEXT, Date DATETIME)
  INSERT INTO reply (fbid, username, rmsg, rmsgdate) VALUES (FID, Uname, Msg, Date) //

CREATE PROCEDURE GetReplyByFID(FID INT) SELECT r.* FROM reply r WHERE r.fbid = FID //

DELIMITER ;
