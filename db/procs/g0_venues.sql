-- ---------------------------------------------------------------- venues
DROP PROCEDURE IF EXISTS spGetVenueMaster;
DELIMITER //
CREATE PROCEDURE spGetVenueMaster()
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Photo FROM venue_master v ORDER BY v.Venue_Name, v.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spStoreVenueMaster;
DELIMITER //
CREATE PROCEDURE spStoreVenueMaster(IN VenueName VARCHAR(100), IN VenueAddress TEXT, IN City VARCHAR(50),
  IN ContactNo VARCHAR(50), IN VenuePhoto VARCHAR(50), IN CreatedBy BIGINT, IN CreatedOn DATETIME)
BEGIN
  INSERT INTO venue_master (Venue_Name, Venue_Address, City, Contact_No, Venue_Photo, Created_By, Created_On)
  VALUES (VenueName, VenueAddress, City, ContactNo, VenuePhoto, CreatedBy, CreatedOn);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetVenueDetailsById;
DELIMITER //
CREATE PROCEDURE spGetVenueDetailsById(IN VenueId BIGINT)
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Address, v.City, v.Contact_No, v.Venue_Photo
  FROM venue_master v WHERE v.Id = VenueId;
END //
DELIMITER ;

-- A part of the name (or address) anywhere in it matches.
DROP PROCEDURE IF EXISTS spVenueNameLike;
DELIMITER //
CREATE PROCEDURE spVenueNameLike(IN VenueName VARCHAR(100))
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Address, v.City, v.Contact_No, v.Venue_Photo
  FROM venue_master v WHERE v.Venue_Name LIKE CONCAT('%', VenueName, '%') ORDER BY v.Venue_Name, v.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spVenueAddressLike;
DELIMITER //
CREATE PROCEDURE spVenueAddressLike(IN VenueAdd VARCHAR(100))
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Address, v.City, v.Contact_No, v.Venue_Photo
  FROM venue_master v WHERE v.Venue_Address LIKE CONCAT('%', VenueAdd, '%') ORDER BY v.Venue_Name, v.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetVenueId;
DELIMITER //
CREATE PROCEDURE spGetVenueId(IN VenueName VARCHAR(100), IN VenueAddress TEXT, IN City VARCHAR(50),
  IN ContactNo VARCHAR(50), IN VenuePhoto VARCHAR(50), IN CreatedBy BIGINT)
BEGIN
  SELECT v.Id FROM venue_master v
  WHERE v.Venue_Name = VenueName AND v.Venue_Address = VenueAddress AND v.City = City
    AND v.Contact_No = ContactNo AND v.Venue_Photo = VenuePhoto AND v.Created_By = CreatedBy
  ORDER BY v.Id DESC LIMIT 1;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateVanueMaster;
DELIMITER //
CREATE PROCEDURE spUpdateVanueMaster(IN VenueId BIGINT, IN VenueName VARCHAR(100), IN VenueAdd VARCHAR(100))
BEGIN
  UPDATE venue_master v SET v.Venue_Name = VenueName, v.Venue_Address = VenueAdd, v.Updated_On = NOW()
  WHERE v.Id = VenueId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spCheckVenueExits;
DELIMITER //
CREATE PROCEDURE spCheckVenueExits(IN VenueName VARCHAR(100))
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Address FROM venue_master v WHERE v.Venue_Name = VenueName ORDER BY v.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spCheckVenueNameAdd;
DELIMITER //
CREATE PROCEDURE spCheckVenueNameAdd(IN VenueName VARCHAR(100), IN VenueAddress VARCHAR(100))
BEGIN
  SELECT v.Id, v.Venue_Name, v.Venue_Address FROM venue_master v
  WHERE v.Venue_Name = VenueName AND v.Venue_Address = VenueAddress ORDER BY v.Id;
END //
DELIMITER ;

-- ---------------------------------------------------------------- event types and currency
DROP PROCEDURE IF EXISTS spGetEventTypeMaster;
DELIMITER //
CREATE PROCEDURE spGetEventTypeMaster()
BEGIN
  SELECT t.Id, t.Event_Type FROM event_type_master t ORDER BY t.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetEventSubTypeMaster;
DELIMITER //
CREATE PROCEDURE spGetEventSubTypeMaster(IN EventTypeId BIGINT)
BEGIN
  SELECT s.Id, s.EventSub_Type FROM event_sub_type_master s WHERE s.Event_Type_Id = EventTypeId ORDER BY s.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetEventSubTypeOcc;
DELIMITER //
CREATE PROCEDURE spGetEventSubTypeOcc(IN EventSubTypeId BIGINT)
BEGIN
  SELECT o.Id, o.Occ_Type FROM event_sub_type_occ o WHERE o.Event_Sub_Type_Id = EventSubTypeId ORDER BY o.Sort_Order, o.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetEventTypeName;
DELIMITER //
CREATE PROCEDURE spGetEventTypeName(IN EventId BIGINT)
BEGIN
  SELECT t.Id, t.Event_Type FROM events e JOIN event_type_master t ON t.Id = e.Event_Type_Id WHERE e.Id = EventId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetCurrCodeSymbol;
DELIMITER //
CREATE PROCEDURE spGetCurrCodeSymbol(IN EventId BIGINT)
BEGIN
  SELECT c.Id AS Country_Id, c.Currency_Code AS Country_Code, c.Currency_Symbol
  FROM events e JOIN country_master c ON c.Id = e.Country_Id WHERE e.Id = EventId;
END //
DELIMITER ;
