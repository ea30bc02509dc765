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
CREATE TABLE property (
  property_id INT AUTO_INCREMENT PRIMARY KEY, userid INT, propertyname VARCHAR(255), req_type VARCHAR(50),
  property_type VARCHAR(100), category_name VARCHAR(100), construction_age VARCHAR(50), furnish VARCHAR(50),
  p_range DOUBLE, p_address TEXT, countryname VARCHAR(100), statename VARCHAR(100), cityname VARCHAR(100),
  pincode DOUBLE, bhk VARCHAR(20), total_floor VARCHAR(20), floor_no VARCHAR(20), facing VARCHAR(50),
  bathroom VARCHAR(20), covered_area VARCHAR(50), features TEXT, pimage1 VARCHAR(255), pimage2 VARCHAR(255),
  pimage3 VARCHAR(255), pimage4 VARCHAR(255), posting_date DATETIME, bookingstatus BOOLEAN, p_isactive BOOLEAN
);
CREATE TABLE booking (
  booking_id INT AUTO_INCREMENT PRIMARY KEY, bproperty_id INT, bkuser_id INT, booking_date DATETIME
);
CREATE TABLE ads (
  adv_id INT AUTO_INCREMENT PRIMARY KEY, userid INT, advname VARCHAR(255), property_id INT, plan_id INT,
  description TEXT, startdate DATETIME, enddate DATETIME, status BOOLEAN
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

-- Properties: posting and moderation. The flags come as the strings 'true'/'false'.
CREATE PROCEDURE InsertNewProperty(user_id INT, propertyname VARCHAR(255), req_type VARCHAR(50),
    property_type VARCHAR(100), property_category VARCHAR(100), construction_age VARCHAR(50),
    furnish VARCHAR(50), p_range DOUBLE, address TEXT, countryname VARCHAR(100), statename VARCHAR(100),
    cityname VARCHAR(100), pincode DOUBLE, bhk VARCHAR(20), total_floor VARCHAR(20), floor_no VARCHAR(20),
    facing VARCHAR(50), bathroom VARCHAR(20), covered_area VARCHAR(50), features TEXT, image1 VARCHAR(255),
    image2 VARCHAR(255), image3 VARCHAR(255), image4 VARCHAR(255), posting_date DATETIME,
    bookingstatus VARCHAR(5), isactive VARCHAR(5))
  INSERT INTO property (userid, propertyname, req_type, property_type, category_name, construction_age,
    furnish, p_range, p_address, countryname, statename, cityname, pincode, bhk, total_floor, floor_no,
    facing, bathroom, covered_area, features, pimage1, pimage2, pimage3, pimage4, posting_date,
    bookingstatus, p_isactive)
  VALUES (user_id, propertyname, req_type, property_type, property_category, construction_age,
    furnish, p_range, address, countryname, statename, cityname, pincode, bhk, total_floor, floor_no,
    facing, bathroom, covered_area, features, image1, image2, image3, image4, posting_date,
    bookingstatus = 'true', isactive = 'true') //

CREATE PROCEDURE GetPropertybyUserid(UID INT) SELECT p.* FROM property p WHERE p.userid = UID //

CREATE PROCEDURE GetPropertybyPropertyName(PID INT) SELECT p.* FROM property p WHERE p.property_id = PID //

CREATE PROCEDURE UpdateProperty(PID INT, propertyname VARCHAR(255), req_type VARCHAR(50),
    property_type VARCHAR(100), property_category VARCHAR(100), construction_age VARCHAR(50),
    furnish VARCHAR(50), p_range DOUBLE, address TEXT, countryname VARCHAR(100), statename VARCHAR(100),
    cityname VARCHAR(100), pincode DOUBLE, bhk VARCHAR(20), total_floor VARCHAR(20), floor_no VARCHAR(20),
    facing VARCHAR(50), bathroom VARCHAR(20), covered_area VARCHAR(50), features TEXT, image1 VARCHAR(255),
    image2 VARCHAR(255), image3 VARCHAR(255), image4 VARCHAR(255))
  UPDATE property p SET p.propertyname = propertyname, p.req_type = req_type, p.property_type = property_type,
    p.category_name = property_category, p.construction_age = construction_age, p.furnish = furnish,
    p.p_range = p_range, p.p_address = address, p.countryname = countryname, p.statename = statename,
    p.cityname = cityname, p.pincode = pincode, p.bhk = bhk, p.total_floor = total_floor,
    p.floor_no = floor_no, p.facing = facing, p.bathroom = bathroom, p.covered_area = covered_area,
    p.features = features, p.pimage1 = image1, p.pimage2 = image2, p.pimage3 = image3, p.pimage4 = image4
  WHERE p.property_id = PID //

CREATE PROCEDURE DeletePropertybyUser(PID INT, UID INT)
  DELETE FROM property WHERE property.property_id = PID AND property.userid = UID //

CREATE PROCEDURE GetPropertyInfo()
  SELECT p.*, u.username FROM property p LEFT JOIN users u ON u.userid = p.userid //

CREATE PROCEDURE GetPropertyDetails(PID INT)
  SELECT p.*, u.username, u.firstname, u.lastname, u.mobile, u.email_id
  FROM property p LEFT JOIN users u ON u.userid = p.userid WHERE p.property_id = PID //

CREATE PROCEDURE BlockProperty(PID INT) UPDATE property p SET p.p_isactive = 0 WHERE p.property_id = PID //

CREATE PROCEDURE UnBlockProperty(PID INT) UPDATE property p SET p.p_isactive = 1 WHERE p.property_id = PID //

-- Search and listings; an empty or NULL criterion is not applied.
CREATE PROCEDURE SearchProperty(ptype VARCHAR(100), req VARCHAR(50), state VARCHAR(100), city VARCHAR(100),
    pcat VARCHAR(100), bhk VARCHAR(20), min DOUBLE, max DOUBLE)
  SELECT p.* FROM property p
  WHERE p.p_isactive AND p.p_range BETWEEN min AND max
    AND (IFNULL(ptype, '') = '' OR p.property_type = ptype) AND (IFNULL(req, '') = '' OR p.req_type = req)
    AND (IFNULL(state, '') = '' OR p.statename = state) AND (IFNULL(city, '') = '' OR p.cityname = city)
    AND (IFNULL(pcat, '') = '' OR p.category_name = pcat) AND (IFNULL(bhk, '') = '' OR p.bhk = bhk) //

CREATE PROCEDURE GetTopProperties()
  SELECT p.* FROM property p WHERE p.p_isactive ORDER BY p.posting_date DESC, p.property_id DESC LIMIT 4 //

CREATE PROCEDURE GetAllProperty()
  SELECT p.* FROM property p WHERE p.p_isactive ORDER BY p.posting_date DESC, p.property_id DESC //

CREATE PROCEDURE GetTopAgents() SELECT a.* FROM agents a ORDER BY a.agentid DESC LIMIT 4 //

CREATE PROCEDURE SearchAgents(a_name VARCHAR(100), a_country VARCHAR(100), a_state VARCHAR(100), a_city VARCHAR(100))
  SELECT a.* FROM agents a
  WHERE a.a_name LIKE CONCAT('%', IFNULL(a_name, ''), '%')
    AND (IFNULL(a_country, '') = '' OR a.a_country = a_country)
    AND (IFNULL(a_state, '') = '' OR a.a_state = a_state) AND (IFNULL(a_city, '') = '' OR a.a_city = a_city) //

-- Booking
CREATE PROCEDURE BookProperty(pid INT, uid INT, bkdate DATETIME)
BEGIN
  INSERT INTO booking (bproperty_id, bkuser_id, booking_date) VALUES (pid, uid, bkdate);
  UPDATE property p SET p.bookingstatus = 1 WHERE p.property_id = pid;
END //

CREATE PROCEDURE GetBookedPropertyList(uid INT)
  SELECT p.*, b.booking_id, b.booking_date FROM booking b JOIN property p ON p.property_id = b.bproperty_id
  WHERE b.bkuser_id = uid //

CREATE PROCEDURE GetBookedPropertyByPID(pid INT) SELECT b.* FROM booking b WHERE b.bproperty_id = pid //

CREATE PROCEDURE GetBookedPropertyName(uid INT)
  SELECT p.property_id, p.propertyname FROM property p WHERE p.userid = uid AND p.bookingstatus //

CREATE PROCEDURE GetBookedPropertyDetails(pid INT)
  SELECT p.*, b.booking_date, u.username, u.firstname, u.lastname, u.mobile, u.email_id
  FROM property p JOIN booking b ON b.bproperty_id = p.property_id JOIN users u ON u.userid = b.bkuser_id
  WHERE p.property_id = pid //

-- Ads
CREATE PROCEDURE InsertAds(UID INT, AName VARCHAR(255), PID INT, PlanId INT, `Desc` TEXT, SDate DATETIME,
    EDate DATETIME, Status VARCHAR(5))
  INSERT INTO ads (userid, advname, property_id, plan_id, description, startdate, enddate, status)
  VALUES (UID, AName, PID, PlanId, `Desc`, SDate, EDate, Status = 'true') //

CREATE PROCEDURE GetAdsDetails()
  SELECT a.*, u.username, p.propertyname, pl.plan_name FROM ads a LEFT JOIN users u ON u.userid = a.userid
  LEFT JOIN property p ON p.property_id = a.property_id LEFT JOIN ads_plan pl ON pl.plan_id = a.plan_id //

CREATE PROCEDURE BlockAds(AID INT) UPDATE ads a SET a.status = 0 WHERE a.adv_id = AID //

CREATE PROCEDURE UnBlockAds(AID INT) UPDATE ads a SET a.status = 1 WHERE a.adv_id = AID //

CREATE PROCEDURE GetAdsbyUser(UId INT)
  SELECT a.*, p.propertyname, pl.plan_name FROM ads a LEFT JOIN property p ON p.property_id = a.property_id
  LEFT JOIN ads_plan pl ON pl.plan_id = a.plan_id WHERE a.userid = UId //

CREATE PROCEDURE GetAdsbyAdsid(AdsId INT) SELECT a.* FROM ads a WHERE a.adv_id = AdsId //

CREATE PROCEDURE DeleteAds(AdsID INT) DELETE FROM ads WHERE adv_id = AdsID //

DELIMITER ;
