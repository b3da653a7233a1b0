-- Wedding / event planning service: MariaDB tables behind the stored procedures the C# data layer calls.
-- Loaded into a fresh database `wedding` (then db/seed.sql). Re-loadable: every table is dropped first.
-- Conventions: every table has `Id BIGINT AUTO_INCREMENT PRIMARY KEY`; no foreign keys; "no date" = '1900-01-01';
-- times are stored on the base date 1900-01-01 (e.g. '1900-01-01 18:30:00'); status 0 = valid/active unless noted.
-- The stored procedures are defined after the tables (or in a later part of this file) by other developers.

SET NAMES utf8mb4;

DROP TABLE IF EXISTS venue_master, events, occasions, occasion_log, occasion_tables, occasion_table_log,
  table_master, table_chairs, guest_occasion, users, gender_master, user_type_master, role_master, event_users,
  user_tokens, temp_image_data, menu_master, drink_master, dress_code_master, occasion_menu, occasion_drink,
  occasion_dress, guest_menu, guest_drink, occasion_menu_new, occasion_drink_new, relation_master,
  table_type_master, event_type_master, event_sub_type_master, event_sub_type_occ, task_category_master,
  default_task, task_mgnt, std_master, std_master_details, std_background_image, std_design, std_design_details,
  rsvp_schedule, rsvp_schedule_occ, country_master, module_master, role_module, user_group, user_group_access,
  user_group_occasion, user_group_task, photo_album, album_photo, album_like, album_comment, budget_item_master,
  event_budget;

-- ---------------------------------------------------------------- venues
-- Venue master: places where occasions happen.
CREATE TABLE venue_master (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Venue_Name    VARCHAR(100)  NOT NULL DEFAULT '',
  Venue_Address VARCHAR(1000) NOT NULL DEFAULT '',
  City          VARCHAR(50)   NOT NULL DEFAULT '',
  Contact_No    VARCHAR(50)   NOT NULL DEFAULT '',
  Venue_Photo   VARCHAR(100)  NOT NULL DEFAULT '',
  Created_By    BIGINT        NOT NULL DEFAULT 0,
  Created_On    DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_On    DATETIME      NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- events and occasions
-- The wedding/event itself (one per couple/account). Event_Date = earliest dated occasion ('1900-01-01' = none).
CREATE TABLE events (
  Id                BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Name        VARCHAR(100)  NOT NULL DEFAULT '',
  Event_Date        DATETIME      NOT NULL DEFAULT '1900-01-01 00:00:00',
  Event_Type_Id     BIGINT        NOT NULL DEFAULT 0,   -- event_type_master.Id
  Event_Sub_Type_Id BIGINT        NOT NULL DEFAULT 0,   -- event_sub_type_master.Id
  Status            INT           NOT NULL DEFAULT 0,   -- event status code (spUpdateEventStatus)
  Table_Status      INT           NOT NULL DEFAULT 0,   -- status of the event's tables (spUpdateEventTableStatus)
  Wedding_Image     VARCHAR(100)  NOT NULL DEFAULT '',  -- cover image file name
  Account_Id        BIGINT        NOT NULL DEFAULT 0,   -- owning account (user id of the account holder)
  Country_Id        BIGINT        NOT NULL DEFAULT 0,   -- country_master.Id: currency of the event
  Wedding_Budget    DECIMAL(14,2) NOT NULL DEFAULT 0,   -- total wedding budget amount
  Created_By        BIGINT        NOT NULL DEFAULT 0,
  Created_On        DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By        BIGINT        NOT NULL DEFAULT 0,
  Updated_On        DATETIME      NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Occasions of an event (the C# calls them "event master"): ceremony, reception, ...
-- Occ_Date '1900-01-01' = no date; Occ_Time is stored as '1900-01-01 HH:mm:00'.
-- Reorder = display priority of undated occasions (0 for dated ones).
CREATE TABLE occasions (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id    BIGINT        NOT NULL DEFAULT 0,
  Venue_Id    BIGINT        NOT NULL DEFAULT 0,
  Occ_Name    VARCHAR(100)  NOT NULL DEFAULT '',
  Occ_Date    DATETIME      NOT NULL DEFAULT '1900-01-01 00:00:00',
  Occ_Time    DATETIME      NOT NULL DEFAULT '1900-01-01 00:00:00',
  Discription TEXT          NOT NULL DEFAULT '',
  Event_Image VARCHAR(255)  NOT NULL DEFAULT '',
  IsMain      TINYINT       NOT NULL DEFAULT 0,
  Reorder     INT           NOT NULL DEFAULT 0,
  Created_By  BIGINT        NOT NULL DEFAULT 0,
  Created_On  DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By  BIGINT        NOT NULL DEFAULT 0,
  Updated_On  DATETIME      NULL,
  KEY ix_occasions_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Change log of occasions: a copy of the values before an update (spStoreEventMasterlog).
CREATE TABLE occasion_log (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occ_Id      BIGINT        NOT NULL DEFAULT 0,
  Event_Id    BIGINT        NOT NULL DEFAULT 0,
  Venue_Id    BIGINT        NOT NULL DEFAULT 0,
  Occ_Name    VARCHAR(100)  NOT NULL DEFAULT '',
  Occ_Date    DATETIME      NOT NULL DEFAULT '1900-01-01 00:00:00',
  Occ_Time    DATETIME      NOT NULL DEFAULT '1900-01-01 00:00:00',
  Discription TEXT          NOT NULL DEFAULT '',
  Created_By  BIGINT        NOT NULL DEFAULT 0,
  Created_On  DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Logged_On   DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- tables and chairs
-- Table layout of an occasion: table type, number of tables, chairs per table.
CREATE TABLE occasion_tables (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id         BIGINT   NOT NULL DEFAULT 0,
  Occ_Id           BIGINT   NOT NULL DEFAULT 0,
  Table_Type_Id    INT      NOT NULL DEFAULT 0,   -- table_type_master.Id
  NoOfTables       INT      NOT NULL DEFAULT 0,
  Chairs_per_Table INT      NOT NULL DEFAULT 0,
  Created_By       BIGINT   NOT NULL DEFAULT 0,
  Created_On       DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By       BIGINT   NOT NULL DEFAULT 0,
  Updated_On       DATETIME NULL,
  KEY ix_occasion_tables_occ (Occ_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Change log of occasion table layouts (previous layout, spStoreEventTablelog).
CREATE TABLE occasion_table_log (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id         BIGINT   NOT NULL DEFAULT 0,
  Occ_Id           BIGINT   NOT NULL DEFAULT 0,
  Table_Type_Id    INT      NOT NULL DEFAULT 0,
  NoOfTables       INT      NOT NULL DEFAULT 0,
  Chairs_per_Table INT      NOT NULL DEFAULT 0,
  Created_By       BIGINT   NOT NULL DEFAULT 0,
  Created_On       DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Logged_On        DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Numbered tables of an occasion ("Table 1", "Table 2", ...), each under a layout row (Event_Table_Id).
-- Occ_Id is filled by the store procedure from occasion_tables (0 when the layout id is 0).
CREATE TABLE table_master (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Table_Id   BIGINT      NOT NULL DEFAULT 0,   -- occasion_tables.Id
  Occ_Id           BIGINT      NOT NULL DEFAULT 0,
  Event_Id         BIGINT      NOT NULL DEFAULT 0,
  Table_Name       VARCHAR(50) NOT NULL DEFAULT '',
  Table_Type_Id    INT         NOT NULL DEFAULT 0,
  Chairs_per_Table INT         NOT NULL DEFAULT 0,
  Status           INT         NOT NULL DEFAULT 0,   -- 0 valid, 1 invalid
  Created_By       BIGINT      NOT NULL DEFAULT 0,
  Created_On       DATETIME    NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By       BIGINT      NOT NULL DEFAULT 0,
  Updated_On       DATETIME    NULL,
  KEY ix_table_master_occ (Occ_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Chairs of a table. Guest_Id 0 = empty chair. Status 0 valid, 1 invalid (removed when a table shrinks).
CREATE TABLE table_chairs (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Table_Id   BIGINT   NOT NULL DEFAULT 0,   -- table_master.Id
  Chair_No   INT      NOT NULL DEFAULT 0,
  Guest_Id   BIGINT   NOT NULL DEFAULT 0,   -- users.Id seated here, 0 = empty
  Status     INT      NOT NULL DEFAULT 0,
  Created_On DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_On DATETIME NULL,
  KEY ix_table_chairs_table (Table_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Guest attendance per occasion (invitation + RSVP). Guest_Status: 0 awaiting reply, 1 attending, 2 declining.
-- Table_Id / Chair_Id: where the guest is seated (0 = not seated; table_chairs.Guest_Id is the seat itself).
CREATE TABLE guest_occasion (
  Id           BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occ_Id       BIGINT   NOT NULL DEFAULT 0,
  Event_Id     BIGINT   NOT NULL DEFAULT 0,   -- filled from occasions.Event_Id
  User_Id      BIGINT   NOT NULL DEFAULT 0,
  Table_Id     BIGINT   NOT NULL DEFAULT 0,
  Chair_Id     BIGINT   NOT NULL DEFAULT 0,
  Guest_Status INT      NOT NULL DEFAULT 0,
  Created_On   DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_On   DATETIME NULL,
  KEY ix_guest_occasion_occ (Occ_Id),
  KEY ix_guest_occasion_user (User_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- users
-- People (couple, hosts, guests, companions). Written by account/guest screens outside this library (tests insert rows).
CREATE TABLE users (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  FirstName        VARCHAR(100) NOT NULL DEFAULT '',
  LastName         VARCHAR(100) NOT NULL DEFAULT '',
  GenderId         INT          NOT NULL DEFAULT 0,   -- gender_master.Id (1 Male, 2 Female)
  Adult_Status     INT          NOT NULL DEFAULT 1,   -- 1 adult, 0 child
  UserType_Id      INT          NOT NULL DEFAULT 4,   -- user_type_master.Id (2 groom, 3 bride, 4 guest)
  Role_Id          INT          NOT NULL DEFAULT 4,   -- account-level role (role_master), used by GetUserRole
  UserImage        VARCHAR(100) NOT NULL DEFAULT '',
  UserDescr        TEXT         NOT NULL DEFAULT '',
  Email            VARCHAR(150) NOT NULL DEFAULT '',
  Mobile_Number    VARCHAR(50)  NOT NULL DEFAULT '',
  Country_Id       BIGINT       NOT NULL DEFAULT 0,   -- country_master.Id (dialing code)
  Notify_Attend    TINYINT      NOT NULL DEFAULT 1,   -- 1 = wants attend/not-attend notifications
  Created_On       DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_users_mobile (Mobile_Number)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Gender lookup (spGetEventAllGuest returns Gender text).
CREATE TABLE gender_master (
  Id     BIGINT AUTO_INCREMENT PRIMARY KEY,
  Gender VARCHAR(20) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- User type lookup: 1 Planner, 2 Groom, 3 Bride, 4 Guest, 5 Companion.
CREATE TABLE user_type_master (
  Id        BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Type VARCHAR(50) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Roles of a user within an event: 1 Couple, 2 Host, 3 Co-planner, 4 Guest.
CREATE TABLE role_master (
  Id        BIGINT AUTO_INCREMENT PRIMARY KEY,
  Role_Name VARCHAR(50) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Membership of a user in an event. Parent_Id = users.Id of the main guest for a companion (0 = not a companion).
CREATE TABLE event_users (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id      BIGINT   NOT NULL DEFAULT 0,
  User_Id       BIGINT   NOT NULL DEFAULT 0,
  Role_Id       INT      NOT NULL DEFAULT 4,   -- role_master: 1 couple, 2 host, 3 co-planner, 4 guest
  Parent_Id     BIGINT   NOT NULL DEFAULT 0,
  Guest_Type    INT      NOT NULL DEFAULT 0,   -- 0 none, 1 bride's side, 2 groom's side, 3 both
  Relation_Id   BIGINT   NOT NULL DEFAULT 0,   -- relation_master.Id
  User_Group_Id BIGINT   NOT NULL DEFAULT 0,   -- user_group.Id the user was invited under (0 = none)
  Added_By      BIGINT   NOT NULL DEFAULT 0,   -- users.Id who added this user (group quota counting)
  Status        INT      NOT NULL DEFAULT 0,   -- 0 active, 1 removed
  Created_On    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_event_users_event (Event_Id),
  KEY ix_event_users_user (User_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Device tokens for push notifications (a user may have several devices).
CREATE TABLE user_tokens (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Id     BIGINT       NOT NULL DEFAULT 0,
  User_Token  VARCHAR(500) NOT NULL DEFAULT '',
  Device_Type VARCHAR(20)  NOT NULL DEFAULT '',
  Created_On  DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_user_tokens_user (User_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Temporary base64 image chunks of a multi-part upload, keyed by Id_Str; read back ORDER BY Id.
CREATE TABLE temp_image_data (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Id_Str     VARCHAR(50) NOT NULL DEFAULT '',
  Image_Data LONGTEXT    NOT NULL,
  Created_On DATETIME    NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_temp_image_data_key (Id_Str)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- menus, drinks, dress codes
-- Menu master list.
CREATE TABLE menu_master (
  Id        BIGINT AUTO_INCREMENT PRIMARY KEY,
  Menu_Type VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Drink master list.
CREATE TABLE drink_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Drink_Type VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Dress code master list; Dress_Type is 'Man' or 'Woman'.
CREATE TABLE dress_code_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Dress_Code VARCHAR(100) NOT NULL DEFAULT '',
  Dress_Type VARCHAR(50)  NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Menus offered at an occasion (by menu_master id). Status 0 valid, 1 invalid / not accepted.
CREATE TABLE occasion_menu (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occasion_Id BIGINT   NOT NULL DEFAULT 0,
  MenuId      BIGINT   NOT NULL DEFAULT 0,
  Status      INT      NOT NULL DEFAULT 0,
  Created_On  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_occasion_menu_occ (Occasion_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Drinks offered at an occasion (by drink_master id). Status 0 valid, 1 invalid / not accepted.
CREATE TABLE occasion_drink (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occasion_Id BIGINT   NOT NULL DEFAULT 0,
  DrinkId     BIGINT   NOT NULL DEFAULT 0,
  Status      INT      NOT NULL DEFAULT 0,
  Created_On  DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_occasion_drink_occ (Occasion_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Dress codes of an occasion: one men's and one women's dress_code_master id per row. Status 0 valid, 1 invalid.
CREATE TABLE occasion_dress (
  Id                BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occasion_Id       BIGINT   NOT NULL DEFAULT 0,
  ManDressCode_Id   BIGINT   NOT NULL DEFAULT 0,
  WomanDressCode_Id BIGINT   NOT NULL DEFAULT 0,
  Status            INT      NOT NULL DEFAULT 0,
  Created_On        DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_occasion_dress_occ (Occasion_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A guest's menu choice for an occasion (menu_master id). Status 0 valid, 1 invalid.
CREATE TABLE guest_menu (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Id    BIGINT   NOT NULL DEFAULT 0,
  OccId      BIGINT   NOT NULL DEFAULT 0,
  MenuId     BIGINT   NOT NULL DEFAULT 0,
  Status     INT      NOT NULL DEFAULT 0,
  Created_On DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_guest_menu_occ (OccId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A guest's drink choice for an occasion (drink_master id). Status 0 valid, 1 invalid.
CREATE TABLE guest_drink (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Id    BIGINT   NOT NULL DEFAULT 0,
  OccId      BIGINT   NOT NULL DEFAULT 0,
  DrinkId    BIGINT   NOT NULL DEFAULT 0,
  Status     INT      NOT NULL DEFAULT 0,
  Created_On DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_guest_drink_occ (OccId)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Free-text named menus of an occasion ("_New" procedures). Event_Id filled from occasions for event-wide operations.
CREATE TABLE occasion_menu_new (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occ_Id     BIGINT       NOT NULL DEFAULT 0,
  Event_Id   BIGINT       NOT NULL DEFAULT 0,
  Menu_Name  VARCHAR(100) NOT NULL DEFAULT '',
  Created_By BIGINT       NOT NULL DEFAULT 0,
  Created_On DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By BIGINT       NOT NULL DEFAULT 0,
  Updated_On DATETIME     NULL,
  KEY ix_occasion_menu_new_occ (Occ_Id),
  KEY ix_occasion_menu_new_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Free-text named drinks of an occasion ("_New" procedures; read back as DrinkName).
CREATE TABLE occasion_drink_new (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Occ_Id     BIGINT       NOT NULL DEFAULT 0,
  Event_Id   BIGINT       NOT NULL DEFAULT 0,
  Drink_Name VARCHAR(100) NOT NULL DEFAULT '',
  Created_By BIGINT       NOT NULL DEFAULT 0,
  Created_On DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_By BIGINT       NOT NULL DEFAULT 0,
  Updated_On DATETIME     NULL,
  KEY ix_occasion_drink_new_occ (Occ_Id),
  KEY ix_occasion_drink_new_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- lookups
-- Relation of a guest to the couple (sign-up pick list).
CREATE TABLE relation_master (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Relation_Name VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Table types (round, rectangular, ...).
CREATE TABLE table_type_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Table_Type VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Event types (Wedding, ...).
CREATE TABLE event_type_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Type VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Event sub-types, each under an event type.
CREATE TABLE event_sub_type_master (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Type_Id BIGINT       NOT NULL DEFAULT 0,
  EventSub_Type VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Suggested (default) occasions of an event sub-type.
CREATE TABLE event_sub_type_occ (
  Id                BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Sub_Type_Id BIGINT       NOT NULL DEFAULT 0,
  Occ_Type          VARCHAR(100) NOT NULL DEFAULT '',
  Sort_Order        INT          NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- tasks
-- Task categories.
CREATE TABLE task_category_master (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Category_Name VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Default task templates: due DaysBefore days before the event (occasion) date.
CREATE TABLE default_task (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  TaskList    VARCHAR(200) NOT NULL DEFAULT '',
  DaysBefore  INT          NOT NULL DEFAULT 0,
  Category_Id BIGINT       NOT NULL DEFAULT 0,   -- task_category_master.Id
  Is_Active   TINYINT      NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tasks of an event. TaskDefId > 0 = created from default_task; Default_Entry as sent by the caller.
-- Task_Time / Remind_Me hold a clock time; Remind_Date a date. IsDone 0 pending, 1 done.
CREATE TABLE task_mgnt (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id      BIGINT       NOT NULL DEFAULT 0,
  Task_Name     VARCHAR(500) NOT NULL DEFAULT '',
  Task_Priority INT          NOT NULL DEFAULT 0,
  Task_Date     DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Task_Time     DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Task_Cat_Id   BIGINT       NOT NULL DEFAULT 0,   -- task_category_master.Id
  Note          VARCHAR(500) NOT NULL DEFAULT '',
  Assign_To_Id  BIGINT       NOT NULL DEFAULT 0,   -- users.Id (0 = unassigned)
  IsDone        TINYINT      NOT NULL DEFAULT 0,
  Remind_Me     DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Remind_Date   DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Default_Entry TINYINT      NOT NULL DEFAULT 0,
  TaskDefId     BIGINT       NOT NULL DEFAULT 0,   -- default_task.Id
  Created_By    BIGINT       NOT NULL DEFAULT 0,
  Created_On    DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Updated_On    DATETIME     NULL,
  KEY ix_task_mgnt_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- save the date
-- Save-the-date design templates.
CREATE TABLE std_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Image_Name VARCHAR(100) NOT NULL DEFAULT '',
  Is_Active  TINYINT      NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Text layers of a template. ImageFlag: 1 address, 2 bride name, 3 fixed text (Data_Text), 4 groom name, 5 date, 6 time, 7 city.
CREATE TABLE std_master_details (
  Id             BIGINT AUTO_INCREMENT PRIMARY KEY,
  STD_Master_Id  BIGINT       NOT NULL DEFAULT 0,
  Data_Text      VARCHAR(200) NOT NULL DEFAULT '',
  ImageSize      VARCHAR(50)  NOT NULL DEFAULT '',
  ImageFont      VARCHAR(50)  NOT NULL DEFAULT '',
  ImageColor     VARCHAR(50)  NOT NULL DEFAULT '',
  ImagehorizonX  VARCHAR(50)  NOT NULL DEFAULT '',
  ImageverticalY VARCHAR(50)  NOT NULL DEFAULT '',
  ImageFlag      VARCHAR(50)  NOT NULL DEFAULT '0',
  Sort_Order     INT          NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Background images (files under SaveTheDateBackGround/); seeded one per template with Id = STD_Master_Id.
CREATE TABLE std_background_image (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  STD_Master_Id    BIGINT       NOT NULL DEFAULT 0,
  BackGround_Image VARCHAR(100) NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Save-the-date designs stored for an event (rendered image). Favorite_Flag / Selected_Flag 0/1.
CREATE TABLE std_design (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id      BIGINT      NOT NULL DEFAULT 0,
  ImageName     VARCHAR(100) NOT NULL DEFAULT '',
  BSTDId        BIGINT      NOT NULL DEFAULT 0,   -- std_background_image.Id (= template id in the seed)
  STD_Master_Id BIGINT      NOT NULL DEFAULT 0,   -- std_master.Id the design was made from
  Favorite_Flag TINYINT     NOT NULL DEFAULT 0,
  Selected_Flag TINYINT     NOT NULL DEFAULT 0,
  Created_By    BIGINT      NOT NULL DEFAULT 0,
  Created_On    DATETIME    NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_std_design_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Text layers of a stored design (same styling columns as std_master_details).
CREATE TABLE std_design_details (
  Id             BIGINT AUTO_INCREMENT PRIMARY KEY,
  STD_Id         BIGINT       NOT NULL DEFAULT 0,   -- std_design.Id
  Data_Text      VARCHAR(200) NOT NULL DEFAULT '',
  ImageSize      VARCHAR(50)  NOT NULL DEFAULT '',
  ImageFont      VARCHAR(50)  NOT NULL DEFAULT '',
  ImageColor     VARCHAR(50)  NOT NULL DEFAULT '',
  ImagehorizonX  VARCHAR(50)  NOT NULL DEFAULT '',
  ImageverticalY VARCHAR(50)  NOT NULL DEFAULT '',
  ImageFlag      VARCHAR(50)  NOT NULL DEFAULT '0',
  KEY ix_std_design_details_std (STD_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- RSVP schedules
-- RSVP reminder schedules of an event.
CREATE TABLE rsvp_schedule (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id      BIGINT       NOT NULL DEFAULT 0,
  Schedule_Name VARCHAR(100) NOT NULL DEFAULT '',
  Send_Date     DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Reply_By      DATETIME     NOT NULL DEFAULT '1900-01-01 00:00:00',
  Status        INT          NOT NULL DEFAULT 0,   -- 0 pending, 1 sent
  Created_By    BIGINT       NOT NULL DEFAULT 0,
  Created_On    DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Occasions included in an RSVP schedule.
CREATE TABLE rsvp_schedule_occ (
  Id               BIGINT AUTO_INCREMENT PRIMARY KEY,
  RSVP_Schedule_Id BIGINT NOT NULL DEFAULT 0,
  Occ_Id           BIGINT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- countries
-- Countries with currency. Country_Code = ISO country code, Currency_Code = ISO currency code.
CREATE TABLE country_master (
  Id              BIGINT AUTO_INCREMENT PRIMARY KEY,
  CountryName     VARCHAR(100) NOT NULL DEFAULT '',
  Country_Code    VARCHAR(10)  NOT NULL DEFAULT '',
  Currency_Code   VARCHAR(10)  NOT NULL DEFAULT '',
  Currency_Symbol VARCHAR(10)  NOT NULL DEFAULT '',
  Dialing_Code    VARCHAR(10)  NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- ACL
-- Application modules (home-screen sections). Id is the ModuleId.
CREATE TABLE module_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Name       VARCHAR(100) NOT NULL DEFAULT '',
  Sort_Order INT          NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Which modules a role may see (role_master.Id -> module_master.Id).
CREATE TABLE role_module (
  Id        BIGINT AUTO_INCREMENT PRIMARY KEY,
  Role_Id   BIGINT  NOT NULL DEFAULT 0,
  Module_Id BIGINT  NOT NULL DEFAULT 0,
  Can_View  TINYINT NOT NULL DEFAULT 1,
  Can_Edit  TINYINT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Guest groups of an event (e.g. "Bride's friends").
CREATE TABLE user_group (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id   BIGINT       NOT NULL DEFAULT 0,
  Group_Name VARCHAR(100) NOT NULL DEFAULT '',
  Created_By BIGINT       NOT NULL DEFAULT 0,
  Created_On DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A user's access to a group with a quota: Allowed_Count guests the user may add into that group.
CREATE TABLE user_group_access (
  Id            BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id      BIGINT   NOT NULL DEFAULT 0,
  Group_Id      BIGINT   NOT NULL DEFAULT 0,
  User_Id       BIGINT   NOT NULL DEFAULT 0,
  Allowed_Count INT      NOT NULL DEFAULT 0,
  Created_On    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Occasions a group's guests are invited to.
CREATE TABLE user_group_occasion (
  Id       BIGINT AUTO_INCREMENT PRIMARY KEY,
  Group_Id BIGINT NOT NULL DEFAULT 0,
  Occ_Id   BIGINT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tasks given to a group (its members see the Tasks module).
CREATE TABLE user_group_task (
  Id       BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id BIGINT NOT NULL DEFAULT 0,
  Group_Id BIGINT NOT NULL DEFAULT 0,
  Task_Id  BIGINT NOT NULL DEFAULT 0   -- task_mgnt.Id
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- photo albums
-- Photo albums of an event (optionally tied to an occasion, Occ_Id 0 = whole event).
CREATE TABLE photo_album (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id   BIGINT       NOT NULL DEFAULT 0,
  Occ_Id     BIGINT       NOT NULL DEFAULT 0,
  Album_Name VARCHAR(100) NOT NULL DEFAULT '',
  Created_By BIGINT       NOT NULL DEFAULT 0,
  Created_On DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Photos in an album.
CREATE TABLE album_photo (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Album_Id    BIGINT       NOT NULL DEFAULT 0,
  Photo_Name  VARCHAR(255) NOT NULL DEFAULT '',
  Uploaded_By BIGINT       NOT NULL DEFAULT 0,
  Created_On  DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Likes of an album (one row per user).
CREATE TABLE album_like (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Album_Id   BIGINT   NOT NULL DEFAULT 0,
  User_Id    BIGINT   NOT NULL DEFAULT 0,
  Created_On DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Comments on an album.
CREATE TABLE album_comment (
  Id           BIGINT AUTO_INCREMENT PRIMARY KEY,
  Album_Id     BIGINT   NOT NULL DEFAULT 0,
  User_Id      BIGINT   NOT NULL DEFAULT 0,
  Comment_Text TEXT     NOT NULL DEFAULT '',
  Created_On   DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- budgets
-- Budget items (categories) with a display colour.
CREATE TABLE budget_item_master (
  Id         BIGINT AUTO_INCREMENT PRIMARY KEY,
  Item_Name  VARCHAR(100) NOT NULL DEFAULT '',
  Color_Name VARCHAR(50)  NOT NULL DEFAULT ''
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Budget rows of an event: an amount against an item (several rows per item are summed).
CREATE TABLE event_budget (
  Id          BIGINT AUTO_INCREMENT PRIMARY KEY,
  Event_Id    BIGINT        NOT NULL DEFAULT 0,
  Item_Id     BIGINT        NOT NULL DEFAULT 0,   -- budget_item_master.Id
  Description VARCHAR(200)  NOT NULL DEFAULT '',
  Budget_Amt  DECIMAL(14,2) NOT NULL DEFAULT 0,
  Paid_Amt    DECIMAL(14,2) NOT NULL DEFAULT 0,
  Created_By  BIGINT        NOT NULL DEFAULT 0,
  Created_On  DATETIME      NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY ix_event_budget_event (Event_Id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
