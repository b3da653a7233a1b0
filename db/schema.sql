-- Wedding / event planning service: MariaDB tables behind the stored procedures the C# data layer calls.
-- Loaded into a fresh database `wedding` (then db/seed.sql). Re-loadable: every table is dropped first.
-- Conventions: every table has `Id BIGINT AUTO_INCREMENT PRIMARY KEY`; no foreign keys; "no date" = '1900-01-01';
-- times are stored on the base date 1900-01-01 (e.g. '1900-01-01 18:30:00'); status 0 = valid/active unless noted.
-- The stored procedures follow the tables.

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
  Venue_Address VARCHAR(100)  NOT NULL DEFAULT '',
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

-- ================================================================ stored procedures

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
CREATE PROCEDURE spUpdateVanueMaster(IN VenueId BIGINT, IN VenueName VARCHAR(100), IN VenueAdd TEXT)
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
CREATE PROCEDURE spCheckVenueNameAdd(IN VenueName VARCHAR(100), IN VenueAddress TEXT)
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

-- ---------------------------------------------------------------- occasions
-- Create, list and read occasions; table layout, tables and chairs of a new occasion; attendance
-- rows of hosts, companions and the couple; event date and status; the default task plan.

-- Inserts one occasion under event EventId. The date is kept as midnight of its day, the time on
-- the base date 1900-01-01. IsMain is always 0 from the caller.
DROP PROCEDURE IF EXISTS spStoreEvent;
DELIMITER //
CREATE PROCEDURE spStoreEvent(IN VenueId BIGINT, IN EventDate DATETIME, IN EventTime DATETIME,
  IN EventName VARCHAR(100), IN Discription TEXT, IN CreatedBy BIGINT, IN CreatedOn DATETIME,
  IN EventId BIGINT, IN IsMain INT, IN Reorder INT)
BEGIN
  INSERT INTO occasions (Event_Id, Venue_Id, Occ_Name, Occ_Date, Occ_Time, Discription, IsMain, Reorder,
    Created_By, Created_On)
  VALUES (EventId, IFNULL(VenueId, 0), EventName, DATE(EventDate), TIMESTAMP('1900-01-01', TIME(EventTime)),
    IFNULL(Discription, ''), IFNULL(IsMain, 0), IFNULL(Reorder, 0), CreatedBy, CreatedOn);
END //
DELIMITER ;

-- The id of the occasion just stored, matched on every value it was stored with.
DROP PROCEDURE IF EXISTS spGetEventIdByData;
DELIMITER //
CREATE PROCEDURE spGetEventIdByData(IN VenueId BIGINT, IN EventDate DATETIME, IN EventTime DATETIME,
  IN EventName VARCHAR(100), IN Discription TEXT, IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN EventId BIGINT)
BEGIN
  SELECT o.Id FROM occasions o
  WHERE o.Event_Id = EventId AND o.Venue_Id = IFNULL(VenueId, 0) AND o.Occ_Name = EventName
    AND o.Occ_Date = DATE(EventDate) AND o.Occ_Time = TIMESTAMP('1900-01-01', TIME(EventTime))
    AND o.Discription = IFNULL(Discription, '') AND o.Created_By = CreatedBy AND o.Created_On = CreatedOn
  ORDER BY o.Id DESC LIMIT 1;
END //
DELIMITER ;

-- The table layout of an occasion: table type, number of tables, chairs per table.
DROP PROCEDURE IF EXISTS spStoreOccTable;
DELIMITER //
CREATE PROCEDURE spStoreOccTable(IN OccId BIGINT, IN TableType INT, IN NoOfTable INT, IN chairTable INT,
  IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN EventId BIGINT)
BEGIN
  INSERT INTO occasion_tables (Event_Id, Occ_Id, Table_Type_Id, NoOfTables, Chairs_per_Table, Created_By, Created_On)
  VALUES (EventId, OccId, TableType, NoOfTable, chairTable, CreatedBy, CreatedOn);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccTableId;
DELIMITER //
CREATE PROCEDURE spGetOccTableId(IN OccId BIGINT, IN TableTypeId INT, IN NoOfTable INT, IN ChairsPerTable INT,
  IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN EventId BIGINT)
BEGIN
  SELECT ot.Id FROM occasion_tables ot
  WHERE ot.Occ_Id = OccId AND ot.Event_Id = EventId AND ot.Table_Type_Id = TableTypeId
    AND ot.NoOfTables = NoOfTable AND ot.Chairs_per_Table = ChairsPerTable
    AND ot.Created_By = CreatedBy AND ot.Created_On = CreatedOn
  ORDER BY ot.Id DESC LIMIT 1;
END //
DELIMITER ;

-- One named table under a layout row; the occasion comes from the layout row (0 without one).
DROP PROCEDURE IF EXISTS spStoreTableMaster;
DELIMITER //
CREATE PROCEDURE spStoreTableMaster(IN EventTableId BIGINT, IN TableName VARCHAR(50), IN EventId BIGINT,
  IN Chairs_per_Table INT, IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN TableTypeId INT)
BEGIN
  INSERT INTO table_master (Event_Table_Id, Occ_Id, Event_Id, Table_Name, Table_Type_Id, Chairs_per_Table,
    Status, Created_By, Created_On)
  VALUES (EventTableId, IFNULL((SELECT ot.Occ_Id FROM occasion_tables ot WHERE ot.Id = EventTableId), 0),
    EventId, TableName, TableTypeId, Chairs_per_Table, 0, CreatedBy, CreatedOn);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetTableMasterId;
DELIMITER //
CREATE PROCEDURE spGetTableMasterId(IN EventTableId BIGINT, IN TableName VARCHAR(50), IN EventId BIGINT,
  IN Chairs_per_Table INT, IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN TableTypeId INT)
BEGIN
  SELECT t.Id FROM table_master t
  WHERE t.Event_Table_Id = EventTableId AND t.Table_Name = TableName AND t.Event_Id = EventId
    AND t.Chairs_per_Table = Chairs_per_Table AND t.Created_By = CreatedBy AND t.Created_On = CreatedOn
    AND t.Table_Type_Id = TableTypeId
  ORDER BY t.Id DESC LIMIT 1;
END //
DELIMITER ;

-- A chair of a table; GuestId 0 = empty chair.
DROP PROCEDURE IF EXISTS spStoreTableChairs;
DELIMITER //
CREATE PROCEDURE spStoreTableChairs(IN TableId BIGINT, IN GuestId BIGINT, IN ChairNo INT)
BEGIN
  INSERT INTO table_chairs (Table_Id, Chair_No, Guest_Id, Status, Created_On)
  VALUES (TableId, ChairNo, IFNULL(GuestId, 0), 0, NOW());
END //
DELIMITER ;

-- The name of the occasion's last numbered table ("Table N" with the highest N); NULL when none.
-- Renamed tables (not "Table N") are skipped so the caller can always continue the numbering.
DROP PROCEDURE IF EXISTS spGetLastTableNameByOccId;
DELIMITER //
CREATE PROCEDURE spGetLastTableNameByOccId(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT t.Table_Name FROM table_master t
  WHERE t.Occ_Id = OccId AND t.Table_Name REGEXP '^Table [0-9]{1,9}$'
  ORDER BY CAST(SUBSTRING(t.Table_Name, 7) AS UNSIGNED) DESC, t.Id DESC LIMIT 1;
END //
DELIMITER ;

-- Attendance row (status 0 = awaiting reply). EventId carries an OCCASION id (every caller passes
-- one); the event id is taken from the occasion. A user already on the occasion is not added twice.
DROP PROCEDURE IF EXISTS spStoreGuestEventAtten;
DELIMITER //
CREATE PROCEDURE spStoreGuestEventAtten(IN EventId BIGINT, IN GuestId BIGINT, IN TableId BIGINT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM guest_occasion g WHERE g.Occ_Id = EventId AND g.User_Id = GuestId) THEN
    INSERT INTO guest_occasion (Occ_Id, Event_Id, User_Id, Table_Id, Chair_Id, Guest_Status, Created_On)
    VALUES (EventId, IFNULL((SELECT o.Event_Id FROM occasions o WHERE o.Id = EventId), 0), GuestId,
      IFNULL(TableId, 0), 0, 0, NOW());
  END IF;
END //
DELIMITER ;

-- The event's active hosts: the couple (role 1) and hosts (role 2).
DROP PROCEDURE IF EXISTS spGetEventHosts;
DELIMITER //
CREATE PROCEDURE spGetEventHosts(IN EventId BIGINT)
BEGIN
  SELECT DISTINCT eu.User_Id FROM event_users eu
  WHERE eu.Event_Id = EventId AND eu.Role_Id IN (1, 2) AND eu.Status = 0
  ORDER BY eu.User_Id;
END //
DELIMITER ;

-- The user's active companions within the event.
DROP PROCEDURE IF EXISTS spGetUserCompanionList;
DELIMITER //
CREATE PROCEDURE spGetUserCompanionList(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT DISTINCT eu.User_Id FROM event_users eu
  WHERE eu.Event_Id = EventId AND eu.Parent_Id = UserId AND eu.Parent_Id <> 0 AND eu.Status = 0
  ORDER BY eu.User_Id;
END //
DELIMITER ;

-- The couple: role 1 with user type 2 (groom) or 3 (bride); at most two rows, groom first.
DROP PROCEDURE IF EXISTS spGetEventBrideGroom;
DELIMITER //
CREATE PROCEDURE spGetEventBrideGroom(IN EventId BIGINT)
BEGIN
  SELECT DISTINCT u.Id AS User_Id, u.FirstName, u.LastName, u.UserType_Id
  FROM event_users eu JOIN users u ON u.Id = eu.User_Id
  WHERE eu.Event_Id = EventId AND eu.Role_Id = 1 AND eu.Status = 0 AND u.UserType_Id IN (2, 3)
  ORDER BY u.UserType_Id, u.Id LIMIT 2;
END //
DELIMITER ;

-- The occasions of an event: dated ones by date and time, then undated ones by priority.
DROP PROCEDURE IF EXISTS spGetEventMaster;
DELIMITER //
CREATE PROCEDURE spGetEventMaster(IN EventId BIGINT)
BEGIN
  SELECT o.Id, o.Venue_Id, IFNULL(v.Venue_Name, '') AS Venue_Name, o.Occ_Name, o.Occ_Date, o.Occ_Time,
    o.Discription, o.Event_Image
  FROM occasions o LEFT JOIN venue_master v ON v.Id = o.Venue_Id
  WHERE o.Event_Id = EventId
  ORDER BY (o.Occ_Date = '1900-01-01'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetEventOcc;
DELIMITER //
CREATE PROCEDURE spGetEventOcc(IN EventId BIGINT)
BEGIN
  SELECT o.Id, o.Occ_Name, o.Occ_Date, o.Occ_Time
  FROM occasions o
  WHERE o.Event_Id = EventId
  ORDER BY (o.Occ_Date = '1900-01-01'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id;
END //
DELIMITER ;

-- One occasion with its latest table layout, its venue and its active users' attend / decline / awaiting counts.
DROP PROCEDURE IF EXISTS spGetEventDetailsById;
DELIMITER //
CREATE PROCEDURE spGetEventDetailsById(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT o.Id, o.Venue_Id, IFNULL(v.Venue_Name, '') AS Venue_Name, IFNULL(v.Venue_Address, '') AS Venue_Address,
    o.Occ_Name, o.Occ_Date, o.Occ_Time, o.Discription, o.Event_Image,
    IFNULL(ot.Table_Type_Id, 0) AS Table_Type_Id, IFNULL(tt.Table_Type, '') AS Table_Type,
    IFNULL(ot.NoOfTables, 0) AS NoOfTables, IFNULL(ot.Chairs_per_Table, 0) AS Chairs_per_Table,
    (SELECT COUNT(*) FROM guest_occasion g WHERE g.Occ_Id = o.Id AND g.Guest_Status = 1
      AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = g.User_Id AND e2.Status = 0)) AS AttendCount,
    (SELECT COUNT(*) FROM guest_occasion g WHERE g.Occ_Id = o.Id AND g.Guest_Status = 2
      AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = g.User_Id AND e2.Status = 0)) AS NoAttendCount,
    (SELECT COUNT(*) FROM guest_occasion g WHERE g.Occ_Id = o.Id AND g.Guest_Status = 0
      AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = g.User_Id AND e2.Status = 0)) AS WaitingCount
  FROM occasions o
  LEFT JOIN venue_master v ON v.Id = o.Venue_Id
  LEFT JOIN occasion_tables ot ON ot.Id = (SELECT MAX(ot2.Id) FROM occasion_tables ot2 WHERE ot2.Occ_Id = o.Id)
  LEFT JOIN table_type_master tt ON tt.Id = ot.Table_Type_Id
  WHERE o.Id = OccId AND o.Event_Id = EventId;
END //
DELIMITER ;

-- One occasion with its venue name and address.
DROP PROCEDURE IF EXISTS spGetOccDetByOccId;
DELIMITER //
CREATE PROCEDURE spGetOccDetByOccId(IN OccId BIGINT)
BEGIN
  SELECT o.Id, o.Venue_Id, IFNULL(v.Venue_Name, '') AS Venue_Name, IFNULL(v.Venue_Address, '') AS Venue_Addr,
    o.Occ_Name, o.Occ_Date, o.Occ_Time, o.Discription, o.Event_Image
  FROM occasions o LEFT JOIN venue_master v ON v.Id = o.Venue_Id
  WHERE o.Id = OccId;
END //
DELIMITER ;

-- The highest priority among the event's undated occasions; 0 when there is none.
DROP PROCEDURE IF EXISTS spGetWOOccLastPriority;
DELIMITER //
CREATE PROCEDURE spGetWOOccLastPriority(IN EventId BIGINT)
BEGIN
  SELECT IFNULL(MAX(o.Reorder), 0) AS LastPriority FROM occasions o
  WHERE o.Event_Id = EventId AND o.Occ_Date = '1900-01-01';
END //
DELIMITER ;

-- ---------------------------------------------------------------- event date and status codes
DROP PROCEDURE IF EXISTS spUpdateEventDate;
DELIMITER //
CREATE PROCEDURE spUpdateEventDate(IN EventId BIGINT, IN EventDate DATETIME)
BEGIN
  UPDATE events e SET e.Event_Date = DATE(EventDate), e.Updated_On = NOW() WHERE e.Id = EventId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateEventStatus;
DELIMITER //
CREATE PROCEDURE spUpdateEventStatus(IN EventId BIGINT, IN Status INT)
BEGIN
  UPDATE events e SET e.Status = Status, e.Updated_On = NOW() WHERE e.Id = EventId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateEventTableStatus;
DELIMITER //
CREATE PROCEDURE spUpdateEventTableStatus(IN EventId BIGINT, IN Status INT)
BEGIN
  UPDATE events e SET e.Table_Status = Status, e.Updated_On = NOW() WHERE e.Id = EventId;
END //
DELIMITER ;

-- ---------------------------------------------------------------- pick lists
-- Events a new user can pick at sign-up, by name. (events.Status is a progress code read by
-- spGetEventCurrentStatus, not an active flag, so it does not filter here.)
DROP PROCEDURE IF EXISTS spGetEventListForSignUp;
DELIMITER //
CREATE PROCEDURE spGetEventListForSignUp()
BEGIN
  SELECT e.Id, e.Event_Name FROM events e ORDER BY e.Event_Name, e.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetAllEvents;
DELIMITER //
CREATE PROCEDURE spGetAllEvents()
BEGIN
  SELECT e.Id, e.Event_Name FROM events e ORDER BY e.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetRelationMaster;
DELIMITER //
CREATE PROCEDURE spGetRelationMaster()
BEGIN
  SELECT r.Id, r.Relation_Name FROM relation_master r ORDER BY r.Id;
END //
DELIMITER ;

-- The events the user with this mobile number belongs to (active membership), earliest first.
DROP PROCEDURE IF EXISTS spGetUserEventList;
DELIMITER //
CREATE PROCEDURE spGetUserEventList(IN PhoneNumber VARCHAR(50))
BEGIN
  SELECT DISTINCT e.Id, e.Account_Id AS AccountId, e.Event_Name AS Wedding_Name, e.Event_Date AS Wedding_Date,
    e.Wedding_Image AS WeddingImage
  FROM users u
  JOIN event_users eu ON eu.User_Id = u.Id AND eu.Status = 0
  JOIN events e ON e.Id = eu.Event_Id
  WHERE u.Mobile_Number = PhoneNumber
  ORDER BY e.Event_Date, e.Id;
END //
DELIMITER ;

-- ---------------------------------------------------------------- default task plan
DROP PROCEDURE IF EXISTS spGetTaskListDefault;
DELIMITER //
CREATE PROCEDURE spGetTaskListDefault()
BEGIN
  SELECT d.Id, d.DaysBefore, d.TaskList, d.Category_Id FROM default_task d
  WHERE d.Is_Active = 1 ORDER BY d.DaysBefore DESC, d.Id;
END //
DELIMITER ;

-- A task of the event. Clock times (TaskTime, RemindMe) are kept on the base date 1900-01-01.
DROP PROCEDURE IF EXISTS spStoreTaskMgnt;
DELIMITER //
CREATE PROCEDURE spStoreTaskMgnt(IN TaskName TEXT, IN TaskPriority INT, IN TaskDate DATETIME, IN TaskCatId INT,
  IN Note VARCHAR(500), IN AssignToId INT, IN IsDone INT, IN UserId BIGINT, IN CreatedOn DATETIME,
  IN EventId BIGINT, IN RemindMe DATETIME, IN DefaultEntry INT, IN TaskDefId INT, IN TaskTime DATETIME,
  IN RemindDate DATETIME)
BEGIN
  INSERT INTO task_mgnt (Event_Id, Task_Name, Task_Priority, Task_Date, Task_Time, Task_Cat_Id, Note,
    Assign_To_Id, IsDone, Remind_Me, Remind_Date, Default_Entry, TaskDefId, Created_By, Created_On)
  VALUES (EventId, TaskName, IFNULL(TaskPriority, 0), DATE(IFNULL(TaskDate, '1900-01-01')),
    TIMESTAMP('1900-01-01', TIME(IFNULL(TaskTime, '1900-01-01'))), IFNULL(TaskCatId, 0), IFNULL(Note, ''),
    IFNULL(AssignToId, 0), IFNULL(IsDone, 0), TIMESTAMP('1900-01-01', TIME(IFNULL(RemindMe, '1900-01-01'))),
    DATE(IFNULL(RemindDate, '1900-01-01')), IFNULL(DefaultEntry, 0), IFNULL(TaskDefId, 0), UserId, CreatedOn);
END //
DELIMITER ;

-- Default tasks of the event not done yet, with their own name, category and assignee, and the
-- days-before value of their template.
DROP PROCEDURE IF EXISTS spGetPenddingDefaultTask;
DELIMITER //
CREATE PROCEDURE spGetPenddingDefaultTask(IN EventId BIGINT)
BEGIN
  SELECT t.Id, t.Assign_To_Id, t.TaskDefId, t.Task_Name AS TaskList, d.DaysBefore, t.Task_Cat_Id AS Category_Id
  FROM task_mgnt t JOIN default_task d ON d.Id = t.TaskDefId
  WHERE t.Event_Id = EventId AND t.TaskDefId > 0 AND t.IsDone = 0
  ORDER BY t.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spDeleteTaskMgnt;
DELIMITER //
CREATE PROCEDURE spDeleteTaskMgnt(IN TaskId BIGINT, IN EventId BIGINT)
BEGIN
  DELETE t FROM task_mgnt t WHERE t.Id = TaskId AND t.Event_Id = EventId;
END //
DELIMITER ;

-- ---------------------------------------------------------------- occasion update, delete, order
-- Update an occasion and its table layout with change logs; notification look-ups; delete an
-- occasion; order undated occasions; resize, retype and rename tables and their chairs.
-- No new tables or columns.

-- Updates one occasion of event EventId in place. The date is kept as midnight of its day, the
-- time on the base date 1900-01-01 (as spStoreEvent does). An occasion that is not in the event
-- is an error, so the caller answers Success "0" instead of pretending to have saved.
DROP PROCEDURE IF EXISTS spUpdateEventMaster;
DELIMITER //
CREATE PROCEDURE spUpdateEventMaster(IN OccId BIGINT, IN VenueId BIGINT, IN EventDate DATETIME,
  IN EventTime DATETIME, IN EventName VARCHAR(100), IN Discription TEXT, IN UpdatedBy BIGINT,
  IN UpdatedOn DATETIME, IN EventId BIGINT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM occasions o WHERE o.Id = OccId AND o.Event_Id = EventId) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'spUpdateEventMaster: occasion not found in this event';
  END IF;
  UPDATE occasions o
  SET o.Venue_Id = IFNULL(VenueId, 0), o.Occ_Name = IFNULL(EventName, ''),
      o.Occ_Date = DATE(IFNULL(EventDate, '1900-01-01')),
      o.Occ_Time = TIMESTAMP('1900-01-01', TIME(IFNULL(EventTime, '1900-01-01'))),
      o.Discription = IFNULL(Discription, ''), o.Updated_By = UpdatedBy, o.Updated_On = UpdatedOn
  WHERE o.Id = OccId AND o.Event_Id = EventId;
END //
DELIMITER ;

-- Updates the occasion's table layout: its latest layout row (the one spGetEventDetailsById
-- reads). An occasion stored without a layout gets one.
DROP PROCEDURE IF EXISTS spUpdateEventTable;
DELIMITER //
CREATE PROCEDURE spUpdateEventTable(IN OccId BIGINT, IN TableType INT, IN NoOfTable INT, IN chairTable INT,
  IN UpdatedBy BIGINT, IN UpdatedOn DATETIME, IN EventId BIGINT)
BEGIN
  DECLARE vLayoutId BIGINT;
  IF NOT EXISTS (SELECT 1 FROM occasions o WHERE o.Id = OccId AND o.Event_Id = EventId) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'spUpdateEventTable: occasion not found in this event';
  END IF;
  SELECT MAX(ot.Id) INTO vLayoutId FROM occasion_tables ot WHERE ot.Occ_Id = OccId;
  IF vLayoutId IS NULL THEN
    INSERT INTO occasion_tables (Event_Id, Occ_Id, Table_Type_Id, NoOfTables, Chairs_per_Table,
      Created_By, Created_On, Updated_By, Updated_On)
    VALUES (EventId, OccId, IFNULL(TableType, 0), IFNULL(NoOfTable, 0), IFNULL(chairTable, 0),
      UpdatedBy, UpdatedOn, UpdatedBy, UpdatedOn);
  ELSE
    UPDATE occasion_tables ot
    SET ot.Table_Type_Id = IFNULL(TableType, 0), ot.NoOfTables = IFNULL(NoOfTable, 0),
        ot.Chairs_per_Table = IFNULL(chairTable, 0), ot.Updated_By = UpdatedBy, ot.Updated_On = UpdatedOn
    WHERE ot.Id = vLayoutId;
  END IF;
END //
DELIMITER ;

-- Log copy of occasion values (the caller passes the values from before the update).
DROP PROCEDURE IF EXISTS spStoreEventMasterlog;
DELIMITER //
CREATE PROCEDURE spStoreEventMasterlog(IN OccId BIGINT, IN VenueId BIGINT, IN EventDate DATETIME,
  IN EventTime DATETIME, IN EventName VARCHAR(100), IN Discription TEXT, IN CreatedBy BIGINT,
  IN CreatedOn DATETIME, IN EventId BIGINT)
BEGIN
  INSERT INTO occasion_log (Occ_Id, Event_Id, Venue_Id, Occ_Name, Occ_Date, Occ_Time, Discription,
    Created_By, Created_On, Logged_On)
  VALUES (OccId, EventId, IFNULL(VenueId, 0), IFNULL(EventName, ''), DATE(IFNULL(EventDate, '1900-01-01')),
    TIMESTAMP('1900-01-01', TIME(IFNULL(EventTime, '1900-01-01'))), IFNULL(Discription, ''),
    CreatedBy, CreatedOn, NOW());
END //
DELIMITER ;

-- Log copy of a table layout (the caller passes the layout from before the update).
DROP PROCEDURE IF EXISTS spStoreEventTablelog;
DELIMITER //
CREATE PROCEDURE spStoreEventTablelog(IN OccId BIGINT, IN TableType INT, IN NoOfTable INT, IN chairTable INT,
  IN CreatedBy BIGINT, IN CreatedOn DATETIME, IN EventId BIGINT)
BEGIN
  INSERT INTO occasion_table_log (Event_Id, Occ_Id, Table_Type_Id, NoOfTables, Chairs_per_Table,
    Created_By, Created_On, Logged_On)
  VALUES (EventId, OccId, IFNULL(TableType, 0), IFNULL(NoOfTable, 0), IFNULL(chairTable, 0),
    CreatedBy, CreatedOn, NOW());
END //
DELIMITER ;

-- ---------------------------------------------------------------- notification look-ups
-- The event's (wedding) date; 1900-01-01 = no date yet.
DROP PROCEDURE IF EXISTS spGetWeddingDate;
DELIMITER //
CREATE PROCEDURE spGetWeddingDate(IN EventId BIGINT)
BEGIN
  SELECT e.Event_Date FROM events e WHERE e.Id = EventId;
END //
DELIMITER ;

-- 1 when the user wants attend / not-attend notifications, else 0 (also for an unknown user).
DROP PROCEDURE IF EXISTS spCheckUserAttNotAttNoti;
DELIMITER //
CREATE PROCEDURE spCheckUserAttNotAttNoti(IN UserId BIGINT)
BEGIN
  SELECT IFNULL((SELECT u.Notify_Attend FROM users u WHERE u.Id = UserId), 0) AS Notify_Attend;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetEventName;
DELIMITER //
CREATE PROCEDURE spGetEventName(IN EventId BIGINT)
BEGIN
  SELECT e.Event_Name FROM events e WHERE e.Id = EventId;
END //
DELIMITER ;

-- Device tokens of one user id or of a comma list of ids ("12,15"); each token once.
DROP PROCEDURE IF EXISTS spGetUserToken;
DELIMITER //
CREATE PROCEDURE spGetUserToken(IN UserIds TEXT)
BEGIN
  SELECT t.User_Id, t.User_Token FROM user_tokens t
  WHERE FIND_IN_SET(t.User_Id, REPLACE(IFNULL(UserIds, ''), ' ', '')) > 0
  GROUP BY t.User_Id, t.User_Token
  ORDER BY t.User_Id, MIN(t.Id);
END //
DELIMITER ;

-- The guests attending (Guest_Status 1) one occasion of the event.
DROP PROCEDURE IF EXISTS spGetEventAllAttendGuest;
DELIMITER //
CREATE PROCEDURE spGetEventAllAttendGuest(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT DISTINCT u.Id AS User_Id, u.FirstName, u.LastName, u.GenderId, IFNULL(gm.Gender, '') AS Gender,
    u.Adult_Status
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id AND o.Event_Id = EventId
  JOIN users u ON u.Id = g.User_Id
  LEFT JOIN gender_master gm ON gm.Id = u.GenderId
  WHERE g.Occ_Id = OccId AND g.Guest_Status = 1
  ORDER BY u.FirstName, u.Id;
END //
DELIMITER ;

-- ---------------------------------------------------------------- delete and order occasions
-- Deletes an occasion of the event with everything hanging on it (attendance, layout, tables,
-- chairs, menus, drinks, dress codes, guests' choices, group and RSVP links); its photo albums
-- become event-wide. A copy of the removed occasion goes to occasion_log under UserId.
-- An occasion that is not in the event is left alone (deleting twice is no error).
DROP PROCEDURE IF EXISTS spDeleteOccassion;
DELIMITER //
CREATE PROCEDURE spDeleteOccassion(IN OccId BIGINT, IN EventId BIGINT, IN UserId BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM occasions o WHERE o.Id = OccId AND o.Event_Id = EventId) THEN
    INSERT INTO occasion_log (Occ_Id, Event_Id, Venue_Id, Occ_Name, Occ_Date, Occ_Time, Discription,
      Created_By, Created_On, Logged_On)
    VALUES ((SELECT o.Id FROM occasions o WHERE o.Id = OccId), EventId,
      (SELECT o.Venue_Id FROM occasions o WHERE o.Id = OccId), (SELECT o.Occ_Name FROM occasions o WHERE o.Id = OccId),
      (SELECT o.Occ_Date FROM occasions o WHERE o.Id = OccId), (SELECT o.Occ_Time FROM occasions o WHERE o.Id = OccId),
      (SELECT o.Discription FROM occasions o WHERE o.Id = OccId), IFNULL(UserId, 0), NOW(), NOW());
    DELETE c FROM table_chairs c JOIN table_master t ON t.Id = c.Table_Id WHERE t.Occ_Id = OccId;
    DELETE t FROM table_master t WHERE t.Occ_Id = OccId;
    DELETE ot FROM occasion_tables ot WHERE ot.Occ_Id = OccId;
    DELETE g FROM guest_occasion g WHERE g.Occ_Id = OccId;
    DELETE m FROM occasion_menu m WHERE m.Occasion_Id = OccId;
    DELETE d FROM occasion_drink d WHERE d.Occasion_Id = OccId;
    DELETE d FROM occasion_dress d WHERE d.Occasion_Id = OccId;
    DELETE m FROM occasion_menu_new m WHERE m.Occ_Id = OccId;
    DELETE d FROM occasion_drink_new d WHERE d.Occ_Id = OccId;
    DELETE m FROM guest_menu m WHERE m.OccId = OccId;
    DELETE d FROM guest_drink d WHERE d.OccId = OccId;
    DELETE r FROM rsvp_schedule_occ r WHERE r.Occ_Id = OccId;
    DELETE ug FROM user_group_occasion ug WHERE ug.Occ_Id = OccId;
    UPDATE photo_album p SET p.Occ_Id = 0 WHERE p.Occ_Id = OccId AND p.Event_Id = EventId;
    DELETE o FROM occasions o WHERE o.Id = OccId AND o.Event_Id = EventId;
  END IF;
END //
DELIMITER ;

-- The event's occasions without a date, in their display priority.
DROP PROCEDURE IF EXISTS spGetWODateOccList;
DELIMITER //
CREATE PROCEDURE spGetWODateOccList(IN EventId BIGINT)
BEGIN
  SELECT o.Id, o.Occ_Name, o.Event_Image FROM occasions o
  WHERE o.Event_Id = EventId AND DATE(o.Occ_Date) = '1900-01-01'
  ORDER BY o.Reorder, o.Id;
END //
DELIMITER ;

-- Display priority of one occasion of the event (0 once it has a date).
DROP PROCEDURE IF EXISTS spUpdateOccPriority;
DELIMITER //
CREATE PROCEDURE spUpdateOccPriority(IN EventId BIGINT, IN OccId BIGINT, IN PriorityFlag INT)
BEGIN
  UPDATE occasions o SET o.Reorder = IFNULL(PriorityFlag, 0) WHERE o.Id = OccId AND o.Event_Id = EventId;
END //
DELIMITER ;

-- All occasions of the event: dated ones by date and time, then undated ones by priority.
DROP PROCEDURE IF EXISTS spGetOccReorderList;
DELIMITER //
CREATE PROCEDURE spGetOccReorderList(IN EventId BIGINT)
BEGIN
  SELECT o.Id, o.Venue_Id, IFNULL(v.Venue_Name, '') AS Venue_Name, o.Occ_Name, o.Occ_Date, o.Occ_Time,
    o.Discription, o.Event_Image
  FROM occasions o LEFT JOIN venue_master v ON v.Id = o.Venue_Id
  WHERE o.Event_Id = EventId
  ORDER BY (DATE(o.Occ_Date) = '1900-01-01'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id;
END //
DELIMITER ;

-- The event's venue: that of its main occasion, else of its first occasion that has a venue.
DROP PROCEDURE IF EXISTS spGetEventVanue;
DELIMITER //
CREATE PROCEDURE spGetEventVanue(IN EventId BIGINT)
BEGIN
  SELECT o.Venue_Id, v.Venue_Name, v.Venue_Address
  FROM occasions o JOIN venue_master v ON v.Id = o.Venue_Id
  WHERE o.Event_Id = EventId
  ORDER BY o.IsMain DESC, (DATE(o.Occ_Date) = '1900-01-01'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id
  LIMIT 1;
END //
DELIMITER ;

-- The event's date and time: those of its earliest dated occasion (1900-01-01 when none is dated).
DROP PROCEDURE IF EXISTS spGetEventDate;
DELIMITER //
CREATE PROCEDURE spGetEventDate(IN EventId BIGINT)
BEGIN
  SELECT o.Occ_Date, o.Occ_Time FROM occasions o
  WHERE o.Event_Id = EventId
  ORDER BY (DATE(o.Occ_Date) = '1900-01-01'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id
  LIMIT 1;
END //
DELIMITER ;

-- ---------------------------------------------------------------- tables and chairs
-- Layout rows of the occasion; none = the occasion has no tables.
DROP PROCEDURE IF EXISTS spCheckEventTable;
DELIMITER //
CREATE PROCEDURE spCheckEventTable(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT ot.Id, ot.Table_Type_Id, ot.NoOfTables, ot.Chairs_per_Table FROM occasion_tables ot
  WHERE ot.Occ_Id = OccId AND ot.Event_Id = EventId
  ORDER BY ot.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetTableDetails;
DELIMITER //
CREATE PROCEDURE spGetTableDetails(IN TableId BIGINT)
BEGIN
  SELECT t.Id, t.Table_Type_Id, t.Chairs_per_Table FROM table_master t WHERE t.Id = TableId;
END //
DELIMITER ;

-- The table row only; the caller adds or removes the chairs. An unknown table is an error, so no
-- chairs are then added to it.
DROP PROCEDURE IF EXISTS spUpdateTable;
DELIMITER //
CREATE PROCEDURE spUpdateTable(IN TableId BIGINT, IN TableTypeId INT, IN NoOfChair INT, IN UpdatedBy BIGINT,
  IN UpdatedOn DATETIME)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM table_master t WHERE t.Id = TableId) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'spUpdateTable: table not found';
  END IF;
  UPDATE table_master t
  SET t.Table_Type_Id = IFNULL(TableTypeId, 0), t.Chairs_per_Table = IFNULL(NoOfChair, 0),
      t.Updated_By = UpdatedBy, t.Updated_On = UpdatedOn
  WHERE t.Id = TableId;
END //
DELIMITER ;

-- Retype, resize and rename a table in one call (an empty name keeps the old one). The chairs
-- follow the new count: new ones are numbered after the last valid chair; removed ones are the
-- empty chairs with the highest numbers. Removing a seated chair is refused before any change.
DROP PROCEDURE IF EXISTS spUpdateTableNew;
DELIMITER //
CREATE PROCEDURE spUpdateTableNew(IN TableId BIGINT, IN TableTypeId INT, IN NoOfChair INT, IN UpdatedBy BIGINT,
  IN UpdatedOn DATETIME, IN TableName TEXT)
BEGIN
  DECLARE vValid INT;
  DECLARE vEmpty INT;
  DECLARE vLast INT;
  DECLARE vDrop INT;
  IF NOT EXISTS (SELECT 1 FROM table_master t WHERE t.Id = TableId) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'spUpdateTableNew: table not found';
  END IF;
  SELECT COUNT(*), IFNULL(SUM(c.Guest_Id = 0), 0), IFNULL(MAX(c.Chair_No), 0) INTO vValid, vEmpty, vLast
  FROM table_chairs c WHERE c.Table_Id = TableId AND c.Status = 0;
  SET vDrop = vValid - IFNULL(NoOfChair, 0);
  IF vDrop > vEmpty THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Chairs are Already Assign';
  END IF;
  UPDATE table_master t
  SET t.Table_Type_Id = IFNULL(TableTypeId, 0), t.Chairs_per_Table = IFNULL(NoOfChair, 0),
      t.Table_Name = IF(IFNULL(TableName, '') = '', t.Table_Name, TableName),
      t.Updated_By = UpdatedBy, t.Updated_On = UpdatedOn
  WHERE t.Id = TableId;
  WHILE vValid < IFNULL(NoOfChair, 0) DO
    SET vLast = vLast + 1, vValid = vValid + 1;
    INSERT INTO table_chairs (Table_Id, Chair_No, Guest_Id, Status, Created_On) VALUES (TableId, vLast, 0, 0, NOW());
  END WHILE;
  IF vDrop > 0 THEN
    UPDATE table_chairs c SET c.Status = 1, c.Updated_On = NOW()
    WHERE c.Table_Id = TableId AND c.Status = 0 AND c.Guest_Id = 0
    ORDER BY c.Chair_No DESC, c.Id DESC LIMIT vDrop;
  END IF;
END //
DELIMITER ;

-- Guests seated at the table (valid chairs only); none = no chair is taken.
DROP PROCEDURE IF EXISTS spCheckTableChairAssign;
DELIMITER //
CREATE PROCEDURE spCheckTableChairAssign(IN TableId BIGINT)
BEGIN
  SELECT c.Guest_Id FROM table_chairs c
  WHERE c.Table_Id = TableId AND c.Status = 0 AND c.Guest_Id <> 0
  ORDER BY c.Chair_No, c.Id;
END //
DELIMITER ;

-- Valid chairs of the table, highest number first: a shrinking table loses its last chairs.
DROP PROCEDURE IF EXISTS spGetChairList;
DELIMITER //
CREATE PROCEDURE spGetChairList(IN TableId BIGINT)
BEGIN
  SELECT c.Id FROM table_chairs c WHERE c.Table_Id = TableId AND c.Status = 0
  ORDER BY c.Chair_No DESC, c.Id DESC;
END //
DELIMITER ;

-- Marks a chair invalid; a guest seated on it loses the seat in their attendance row.
DROP PROCEDURE IF EXISTS spUpdateChairInvalid;
DELIMITER //
CREATE PROCEDURE spUpdateChairInvalid(IN ChairId BIGINT)
BEGIN
  UPDATE table_chairs c SET c.Status = 1, c.Updated_On = NOW() WHERE c.Id = ChairId;
  UPDATE guest_occasion g SET g.Table_Id = 0, g.Chair_Id = 0, g.Updated_On = NOW() WHERE g.Chair_Id = ChairId;
END //
DELIMITER ;

-- Valid empty chairs of the table, highest number first.
DROP PROCEDURE IF EXISTS spGetEmptyChairByTableId;
DELIMITER //
CREATE PROCEDURE spGetEmptyChairByTableId(IN TableId BIGINT)
BEGIN
  SELECT c.Id FROM table_chairs c WHERE c.Table_Id = TableId AND c.Status = 0 AND c.Guest_Id = 0
  ORDER BY c.Chair_No DESC, c.Id DESC;
END //
DELIMITER ;

-- Highest chair number among the table's valid chairs; 0 when it has none.
DROP PROCEDURE IF EXISTS spGetLastChairNoBuTableId;
DELIMITER //
CREATE PROCEDURE spGetLastChairNoBuTableId(IN TableId BIGINT)
BEGIN
  SELECT IFNULL(MAX(c.Chair_No), 0) AS LastChairNo FROM table_chairs c WHERE c.Table_Id = TableId AND c.Status = 0;
END //
DELIMITER ;

-- option catalogues, occasion menus / drinks / dress codes, guests' menu and drink choices,
-- and the free-text ("_New") named menus and drinks.
-- Status conventions: 0 = valid / offered, 1 = invalid / withdrawn (occasion_menu, occasion_drink,
-- occasion_dress, guest_menu, guest_drink). Guest_Status 1 in guest_occasion = attending.

-- ------------------------------------------------------------------ catalogues

DROP PROCEDURE IF EXISTS spGetTableType;
DELIMITER //
CREATE PROCEDURE spGetTableType()
BEGIN
  SELECT t.Id, t.Table_Type FROM table_type_master t ORDER BY t.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetMenuMaster;
DELIMITER //
CREATE PROCEDURE spGetMenuMaster()
BEGIN
  SELECT m.Id, m.Menu_Type FROM menu_master m ORDER BY m.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetDrinkTypeJson;
DELIMITER //
CREATE PROCEDURE spGetDrinkTypeJson()
BEGIN
  SELECT d.Id, d.Drink_Type FROM drink_master d ORDER BY d.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetDrinkMaster;
DELIMITER //
CREATE PROCEDURE spGetDrinkMaster()
BEGIN
  SELECT d.Id, d.Drink_Type FROM drink_master d ORDER BY d.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetDressCodeType;
DELIMITER //
CREATE PROCEDURE spGetDressCodeType(IN DressType VARCHAR(50))
BEGIN
  SELECT c.Id, c.Dress_Code FROM dress_code_master c WHERE c.Dress_Type = DressType ORDER BY c.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetDressMaster;
DELIMITER //
CREATE PROCEDURE spGetDressMaster()
BEGIN
  SELECT c.Id, c.Dress_Code, c.Dress_Type FROM dress_code_master c ORDER BY c.Id;
END //
DELIMITER ;

-- ------------------------------------------------------------------ occasion menus (by master id)

-- Offers a menu at an occasion; a menu already offered (status 0) is not stored twice.
DROP PROCEDURE IF EXISTS spStoreOccMenu;
DELIMITER //
CREATE PROCEDURE spStoreOccMenu(IN OccId BIGINT, IN MenuId BIGINT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM occasion_menu x WHERE x.Occasion_Id = OccId AND x.MenuId = MenuId AND x.Status = 0) THEN
    INSERT INTO occasion_menu (Occasion_Id, MenuId, Status, Created_On) VALUES (OccId, MenuId, 0, NOW());
  END IF;
END //
DELIMITER ;

-- The menus the occasion currently offers (withdrawn rows, status 1, are left out so that a
-- replace or a withdrawal is what every reader sees).
DROP PROCEDURE IF EXISTS spGetOccMenu;
DELIMITER //
CREATE PROCEDURE spGetOccMenu(IN OccId BIGINT)
BEGIN
  SELECT om.Id, om.Occasion_Id, om.MenuId, m.Menu_Type
  FROM occasion_menu om JOIN menu_master m ON m.Id = om.MenuId
  WHERE om.Occasion_Id = OccId AND om.Status = 0
  ORDER BY om.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spChangeOccMenuStatus;
DELIMITER //
CREATE PROCEDURE spChangeOccMenuStatus(IN OccId BIGINT, IN vStatus INT)
BEGIN
  UPDATE occasion_menu om SET om.Status = vStatus WHERE om.Occasion_Id = OccId AND om.Status <> vStatus;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spOccMenuStatusInValid;
DELIMITER //
CREATE PROCEDURE spOccMenuStatusInValid(IN OccId BIGINT, IN MenuId BIGINT)
BEGIN
  UPDATE occasion_menu om SET om.Status = 1
  WHERE om.Occasion_Id = OccId AND om.MenuId = MenuId AND om.Status = 0;
END //
DELIMITER ;

-- ------------------------------------------------------------------ occasion drinks (by master id)

DROP PROCEDURE IF EXISTS spStoreOccDrink;
DELIMITER //
CREATE PROCEDURE spStoreOccDrink(IN OccId BIGINT, IN DrinkId BIGINT)
BEGIN
  IF NOT EXISTS (SELECT 1 FROM occasion_drink x WHERE x.Occasion_Id = OccId AND x.DrinkId = DrinkId AND x.Status = 0) THEN
    INSERT INTO occasion_drink (Occasion_Id, DrinkId, Status, Created_On) VALUES (OccId, DrinkId, 0, NOW());
  END IF;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDrink;
DELIMITER //
CREATE PROCEDURE spGetOccDrink(IN OccId BIGINT)
BEGIN
  SELECT od.Id, od.Occasion_Id, od.DrinkId, d.Drink_Type
  FROM occasion_drink od JOIN drink_master d ON d.Id = od.DrinkId
  WHERE od.Occasion_Id = OccId AND od.Status = 0
  ORDER BY od.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spChangeOccDrinkStatus;
DELIMITER //
CREATE PROCEDURE spChangeOccDrinkStatus(IN OccId BIGINT, IN vStatus INT)
BEGIN
  UPDATE occasion_drink od SET od.Status = vStatus WHERE od.Occasion_Id = OccId AND od.Status <> vStatus;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spOccDrinkStatusInValid;
DELIMITER //
CREATE PROCEDURE spOccDrinkStatusInValid(IN OccId BIGINT, IN DrinkId BIGINT)
BEGIN
  UPDATE occasion_drink od SET od.Status = 1
  WHERE od.Occasion_Id = OccId AND od.DrinkId = DrinkId AND od.Status = 0;
END //
DELIMITER ;

-- ------------------------------------------------------------------ occasion dress codes

DROP PROCEDURE IF EXISTS spStoreOccDress;
DELIMITER //
CREATE PROCEDURE spStoreOccDress(IN OccId BIGINT, IN ManDressId BIGINT, IN WomanDressId BIGINT)
BEGIN
  INSERT INTO occasion_dress (Occasion_Id, ManDressCode_Id, WomanDressCode_Id, Status, Created_On)
  VALUES (OccId, ManDressId, WomanDressId, 0, NOW());
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDressCode;
DELIMITER //
CREATE PROCEDURE spGetOccDressCode(IN OccId BIGINT)
BEGIN
  SELECT od.Id, od.Occasion_Id, od.ManDressCode_Id, od.WomanDressCode_Id
  FROM occasion_dress od WHERE od.Occasion_Id = OccId AND od.Status = 0 ORDER BY od.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spOccDressCodeInValid;
DELIMITER //
CREATE PROCEDURE spOccDressCodeInValid(IN OccId BIGINT)
BEGIN
  UPDATE occasion_dress od SET od.Status = 1 WHERE od.Occasion_Id = OccId AND od.Status = 0;
END //
DELIMITER ;

-- Invalidates the occasion's dress-code row that holds the given men's or women's dress code.
DROP PROCEDURE IF EXISTS spOccDressStatusInValid;
DELIMITER //
CREATE PROCEDURE spOccDressStatusInValid(IN OccId BIGINT, IN DressId BIGINT)
BEGIN
  UPDATE occasion_dress od SET od.Status = 1
  WHERE od.Occasion_Id = OccId AND (od.ManDressCode_Id = DressId OR od.WomanDressCode_Id = DressId) AND od.Status = 0;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDressCodeMan;
DELIMITER //
CREATE PROCEDURE spGetOccDressCodeMan(IN OccId BIGINT)
BEGIN
  SELECT od.Id, od.Occasion_Id, od.ManDressCode_Id, c.Dress_Code
  FROM occasion_dress od JOIN dress_code_master c ON c.Id = od.ManDressCode_Id
  WHERE od.Occasion_Id = OccId AND od.Status = 0
  ORDER BY od.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS GetOccDressCodeWoman;
DELIMITER //
CREATE PROCEDURE GetOccDressCodeWoman(IN OccId BIGINT)
BEGIN
  SELECT od.Id, od.Occasion_Id, od.WomanDressCode_Id, c.Dress_Code
  FROM occasion_dress od JOIN dress_code_master c ON c.Id = od.WomanDressCode_Id
  WHERE od.Occasion_Id = OccId AND od.Status = 0
  ORDER BY od.Id;
END //
DELIMITER ;

-- ------------------------------------------------------------------ guests' menu / drink choices

DROP PROCEDURE IF EXISTS spGetGuestOccMenuDrink;
DELIMITER //
CREATE PROCEDURE spGetGuestOccMenuDrink(IN GuestId BIGINT, IN OccId BIGINT)
BEGIN
  SELECT gm.Id, gm.User_Id, gm.OccId, gm.MenuId, m.Menu_Type
  FROM guest_menu gm JOIN menu_master m ON m.Id = gm.MenuId
  WHERE gm.User_Id = GuestId AND gm.OccId = OccId AND gm.Status = 0
  ORDER BY gm.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetGuestOccDrink;
DELIMITER //
CREATE PROCEDURE spGetGuestOccDrink(IN GuestId BIGINT, IN OccId BIGINT)
BEGIN
  SELECT gd.Id, gd.User_Id, gd.OccId, gd.DrinkId, d.Drink_Type
  FROM guest_drink gd JOIN drink_master d ON d.Id = gd.DrinkId
  WHERE gd.User_Id = GuestId AND gd.OccId = OccId AND gd.Status = 0
  ORDER BY gd.Id;
END //
DELIMITER ;

-- Users whose valid choice on the occasion is this menu.
DROP PROCEDURE IF EXISTS spCheckOccMenu;
DELIMITER //
CREATE PROCEDURE spCheckOccMenu(IN OccId BIGINT, IN MenuId BIGINT)
BEGIN
  SELECT gm.User_Id, gm.OccId, gm.MenuId
  FROM guest_menu gm
  WHERE gm.OccId = OccId AND gm.MenuId = MenuId AND gm.Status = 0
  ORDER BY gm.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spCheckOccDrink;
DELIMITER //
CREATE PROCEDURE spCheckOccDrink(IN OccId BIGINT, IN DrinkId BIGINT)
BEGIN
  SELECT gd.User_Id, gd.OccId, gd.DrinkId
  FROM guest_drink gd
  WHERE gd.OccId = OccId AND gd.DrinkId = DrinkId AND gd.Status = 0
  ORDER BY gd.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGuestMenuInvalid;
DELIMITER //
CREATE PROCEDURE spGuestMenuInvalid(IN GuestId BIGINT, IN OccId BIGINT, IN MenuId BIGINT)
BEGIN
  UPDATE guest_menu gm SET gm.Status = 1
  WHERE gm.User_Id = GuestId AND gm.OccId = OccId AND gm.MenuId = MenuId AND gm.Status = 0;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGuestDrinkInvalid;
DELIMITER //
CREATE PROCEDURE spGuestDrinkInvalid(IN GuestId BIGINT, IN OccId BIGINT, IN DrinkId BIGINT)
BEGIN
  UPDATE guest_drink gd SET gd.Status = 1
  WHERE gd.User_Id = GuestId AND gd.OccId = OccId AND gd.DrinkId = DrinkId AND gd.Status = 0;
END //
DELIMITER ;

-- Guests of the occasion (event's occasion) holding a valid choice of this menu.
DROP PROCEDURE IF EXISTS spCheckOccMenuAllocate;
DELIMITER //
CREATE PROCEDURE spCheckOccMenuAllocate(IN OccId BIGINT, IN MenuId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT gm.User_Id AS Guest_Id, u.FirstName, u.LastName, gm.MenuId, m.Menu_Type
  FROM guest_menu gm
  JOIN occasions o ON o.Id = gm.OccId
  JOIN users u ON u.Id = gm.User_Id
  JOIN menu_master m ON m.Id = gm.MenuId
  WHERE gm.OccId = OccId AND gm.MenuId = MenuId AND gm.Status = 0 AND o.Event_Id = EventId
  ORDER BY gm.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spCheckOccDrinkAllocate;
DELIMITER //
CREATE PROCEDURE spCheckOccDrinkAllocate(IN OccId BIGINT, IN DrinkId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT gd.User_Id AS Guest_Id, u.FirstName, u.LastName, gd.DrinkId, d.Drink_Type
  FROM guest_drink gd
  JOIN occasions o ON o.Id = gd.OccId
  JOIN users u ON u.Id = gd.User_Id
  JOIN drink_master d ON d.Id = gd.DrinkId
  WHERE gd.OccId = OccId AND gd.DrinkId = DrinkId AND gd.Status = 0 AND o.Event_Id = EventId
  ORDER BY gd.Id;
END //
DELIMITER ;

-- The user's OTHER occasions of the event where the same menu is still offered and chosen by
-- the user. A row means the guest keeps the choice (the callers invalidate only on no row).
DROP PROCEDURE IF EXISTS spCheckUserMenuAllocate;
DELIMITER //
CREATE PROCEDURE spCheckUserMenuAllocate(IN OccId BIGINT, IN UserId BIGINT, IN MenuId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT o.Id AS Occ_Id, o.Occ_Name, gm.MenuId, m.Menu_Type
  FROM guest_menu gm
  JOIN occasions o ON o.Id = gm.OccId
  JOIN menu_master m ON m.Id = gm.MenuId
  WHERE gm.User_Id = UserId AND gm.MenuId = MenuId AND gm.Status = 0
    AND o.Event_Id = EventId AND gm.OccId <> OccId
    AND EXISTS (SELECT 1 FROM occasion_menu om
                WHERE om.Occasion_Id = gm.OccId AND om.MenuId = gm.MenuId AND om.Status = 0)
  ORDER BY o.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spCheckUserDrinkAllocate;
DELIMITER //
CREATE PROCEDURE spCheckUserDrinkAllocate(IN OccId BIGINT, IN UserId BIGINT, IN DrinkId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT o.Id AS Occ_Id, o.Occ_Name, gd.DrinkId, d.Drink_Type
  FROM guest_drink gd
  JOIN occasions o ON o.Id = gd.OccId
  JOIN drink_master d ON d.Id = gd.DrinkId
  WHERE gd.User_Id = UserId AND gd.DrinkId = DrinkId AND gd.Status = 0
    AND o.Event_Id = EventId AND gd.OccId <> OccId
    AND EXISTS (SELECT 1 FROM occasion_drink od
                WHERE od.Occasion_Id = gd.OccId AND od.DrinkId = gd.DrinkId AND od.Status = 0)
  ORDER BY o.Id;
END //
DELIMITER ;

-- Guests attending the occasion (Guest_Status 1).
DROP PROCEDURE IF EXISTS spGetOccAttendUser;
DELIMITER //
CREATE PROCEDURE spGetOccAttendUser(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT ga.User_Id AS Guest_Id, u.FirstName, u.LastName, ga.Occ_Id
  FROM guest_occasion ga JOIN users u ON u.Id = ga.User_Id
  WHERE ga.Occ_Id = OccId AND ga.Guest_Status = 1
  ORDER BY ga.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS GetOccAttendUserForDrink;
DELIMITER //
CREATE PROCEDURE GetOccAttendUserForDrink(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT ga.User_Id AS Guest_Id, u.FirstName, u.LastName, ga.Occ_Id
  FROM guest_occasion ga JOIN users u ON u.Id = ga.User_Id
  WHERE ga.Occ_Id = OccId AND ga.Guest_Status = 1
  ORDER BY ga.Id;
END //
DELIMITER ;

-- ------------------------------------------------------------------ named menus (free text)

DROP PROCEDURE IF EXISTS spStoreOccMenu_New;
DELIMITER //
CREATE PROCEDURE spStoreOccMenu_New(IN OccId INT, IN MenuName VARCHAR(100), IN CreatedBy BIGINT)
BEGIN
  INSERT INTO occasion_menu_new (Occ_Id, Event_Id, Menu_Name, Created_By, Created_On)
  VALUES (OccId, IFNULL((SELECT o.Event_Id FROM occasions o WHERE o.Id = OccId), 0), MenuName, CreatedBy, NOW());
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateOccMenu_New;
DELIMITER //
CREATE PROCEDURE spUpdateOccMenu_New(IN OccMenuId INT, IN OccId INT, IN MenuName VARCHAR(100), IN UpdatedBy BIGINT)
BEGIN
  UPDATE occasion_menu_new mn
  SET mn.Menu_Name = MenuName, mn.Updated_By = UpdatedBy, mn.Updated_On = NOW()
  WHERE mn.Id = OccMenuId AND mn.Occ_Id = OccId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spDeleteOccMenu_New;
DELIMITER //
CREATE PROCEDURE spDeleteOccMenu_New(IN OccMenuId INT, IN OccId INT, IN UserId BIGINT)
BEGIN
  DELETE mn FROM occasion_menu_new mn WHERE mn.Id = OccMenuId AND mn.Occ_Id = OccId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccMenuDataByOccId;
DELIMITER //
CREATE PROCEDURE spGetOccMenuDataByOccId(IN OccId BIGINT)
BEGIN
  SELECT mn.Id, mn.Occ_Id, mn.Menu_Name FROM occasion_menu_new mn WHERE mn.Occ_Id = OccId ORDER BY mn.Id;
END //
DELIMITER ;

-- Distinct menu names across the event's occasions.
DROP PROCEDURE IF EXISTS spGetOccMenu_New;
DELIMITER //
CREATE PROCEDURE spGetOccMenu_New(IN EventId BIGINT)
BEGIN
  SELECT DISTINCT mn.Menu_Name FROM occasion_menu_new mn WHERE mn.Event_Id = EventId ORDER BY mn.Menu_Name;
END //
DELIMITER ;

-- Distinct menu names of the event containing the search text (case-insensitive, no wildcards).
DROP PROCEDURE IF EXISTS spGetOccMenuSearch;
DELIMITER //
CREATE PROCEDURE spGetOccMenuSearch(IN EventId BIGINT, IN SearchString VARCHAR(50))
BEGIN
  SELECT DISTINCT mn.Menu_Name FROM occasion_menu_new mn
  WHERE mn.Event_Id = EventId AND LOCATE(IFNULL(SearchString, ''), mn.Menu_Name) > 0
  ORDER BY mn.Menu_Name;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateOccasionMenuAll;
DELIMITER //
CREATE PROCEDURE spUpdateOccasionMenuAll(IN EventId INT, IN MenuName VARCHAR(100), IN UpdatedBy BIGINT, IN OldMenuName VARCHAR(100))
BEGIN
  UPDATE occasion_menu_new mn
  SET mn.Menu_Name = MenuName, mn.Updated_By = UpdatedBy, mn.Updated_On = NOW()
  WHERE mn.Event_Id = EventId AND mn.Menu_Name = OldMenuName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spDeleteOccMenuAll;
DELIMITER //
CREATE PROCEDURE spDeleteOccMenuAll(IN EventId INT, IN MenuName VARCHAR(100), IN UpdatedBy BIGINT)
BEGIN
  DELETE mn FROM occasion_menu_new mn WHERE mn.Event_Id = EventId AND mn.Menu_Name = MenuName;
END //
DELIMITER ;

-- ------------------------------------------------------------------ named drinks (free text)

DROP PROCEDURE IF EXISTS spStoreOccDrink_New;
DELIMITER //
CREATE PROCEDURE spStoreOccDrink_New(IN OccId INT, IN DrinkName VARCHAR(100), IN CreatedBy BIGINT)
BEGIN
  INSERT INTO occasion_drink_new (Occ_Id, Event_Id, Drink_Name, Created_By, Created_On)
  VALUES (OccId, IFNULL((SELECT o.Event_Id FROM occasions o WHERE o.Id = OccId), 0), DrinkName, CreatedBy, NOW());
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateOccDrink_New;
DELIMITER //
CREATE PROCEDURE spUpdateOccDrink_New(IN OccDrinkId INT, IN OccId INT, IN DrinkName VARCHAR(100), IN UpdatedBy BIGINT)
BEGIN
  UPDATE occasion_drink_new dn
  SET dn.Drink_Name = DrinkName, dn.Updated_By = UpdatedBy, dn.Updated_On = NOW()
  WHERE dn.Id = OccDrinkId AND dn.Occ_Id = OccId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spDeleteOccDrink_New;
DELIMITER //
CREATE PROCEDURE spDeleteOccDrink_New(IN OccDrinkId INT, IN OccId INT, IN UserId BIGINT)
BEGIN
  DELETE dn FROM occasion_drink_new dn WHERE dn.Id = OccDrinkId AND dn.Occ_Id = OccId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDrinkDataByOccId;
DELIMITER //
CREATE PROCEDURE spGetOccDrinkDataByOccId(IN OccId BIGINT)
BEGIN
  SELECT dn.Id, dn.Occ_Id, dn.Drink_Name AS DrinkName
  FROM occasion_drink_new dn WHERE dn.Occ_Id = OccId ORDER BY dn.Id;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDrink_New;
DELIMITER //
CREATE PROCEDURE spGetOccDrink_New(IN EventId BIGINT)
BEGIN
  SELECT DISTINCT dn.Drink_Name AS DrinkName FROM occasion_drink_new dn
  WHERE dn.Event_Id = EventId ORDER BY DrinkName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spGetOccDrinkSearch;
DELIMITER //
CREATE PROCEDURE spGetOccDrinkSearch(IN EventId BIGINT, IN SearchString VARCHAR(50))
BEGIN
  SELECT DISTINCT dn.Drink_Name AS DrinkName FROM occasion_drink_new dn
  WHERE dn.Event_Id = EventId AND LOCATE(IFNULL(SearchString, ''), dn.Drink_Name) > 0
  ORDER BY DrinkName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spUpdateOccDrinkAll;
DELIMITER //
CREATE PROCEDURE spUpdateOccDrinkAll(IN EventId INT, IN DrinkName VARCHAR(100), IN UpdatedBy BIGINT, IN OldDrinkName VARCHAR(100))
BEGIN
  UPDATE occasion_drink_new dn
  SET dn.Drink_Name = DrinkName, dn.Updated_By = UpdatedBy, dn.Updated_On = NOW()
  WHERE dn.Event_Id = EventId AND dn.Drink_Name = OldDrinkName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS spDeleteOccDrinkAll;
DELIMITER //
CREATE PROCEDURE spDeleteOccDrinkAll(IN EventId INT, IN DrinkName VARCHAR(100), IN UpdatedBy BIGINT)
BEGIN
  DELETE dn FROM occasion_drink_new dn WHERE dn.Event_Id = EventId AND dn.Drink_Name = DrinkName;
END //
DELIMITER ;

-- image uploads (occasion, guest, wedding; temporary chunk store) and occasion guest lists,
-- guest board, per-user occasion status, RSVP schedule occasions.

-- ================================================================ images

-- 18. Records an image file name on an occasion (callers pass the occasion id in @EventId; the
-- file is served from Eventimage/<OccId>/<name>).
DROP PROCEDURE IF EXISTS spStoreEventImage;
DELIMITER //
CREATE PROCEDURE spStoreEventImage(IN EventId BIGINT, IN EventImage VARCHAR(100))
BEGIN
  UPDATE occasions o
  SET o.Event_Image = IFNULL(EventImage, ''), o.Updated_On = NOW()
  WHERE o.Id = EventId;
END //
DELIMITER ;

-- 35. Records a guest's photo file name on the user (GuestImage/<UserId>/<name>).
DROP PROCEDURE IF EXISTS spStoreGuestImg;
DELIMITER //
CREATE PROCEDURE spStoreGuestImg(IN GuestId BIGINT, IN GuestImg VARCHAR(100))
BEGIN
  UPDATE users u
  SET u.UserImage = IFNULL(GuestImg, '')
  WHERE u.Id = GuestId;
END //
DELIMITER ;

-- 37. Records the wedding's cover image file name on the event (WeddingImage/<EventId>/<name>).
DROP PROCEDURE IF EXISTS spStoreWeddingImg;
DELIMITER //
CREATE PROCEDURE spStoreWeddingImg(IN WeddingId BIGINT, IN WeddingImg VARCHAR(100))
BEGIN
  UPDATE events e
  SET e.Wedding_Image = IFNULL(WeddingImg, ''), e.Updated_On = NOW()
  WHERE e.Id = WeddingId;
END //
DELIMITER ;

-- ================================================================ temporary image-chunk store

-- 19. Appends one base64 chunk under the caller's key.
DROP PROCEDURE IF EXISTS spStoreTampImageData;
DELIMITER //
CREATE PROCEDURE spStoreTampImageData(IN IdStr VARCHAR(50), IN ImgData LONGTEXT)
BEGIN
  INSERT INTO temp_image_data (Id_Str, Image_Data, Created_On)
  VALUES (IdStr, IFNULL(ImgData, ''), NOW());
END //
DELIMITER ;

-- 20. The chunks stored under the key, in the order they were stored (callers concatenate them).
DROP PROCEDURE IF EXISTS spGetTampImgData;
DELIMITER //
CREATE PROCEDURE spGetTampImgData(IN IdStr VARCHAR(50))
BEGIN
  SELECT t.Image_Data AS ImageData
  FROM temp_image_data t
  WHERE t.Id_Str = IdStr
  ORDER BY t.Id;
END //
DELIMITER ;

-- 21. Replaces the data of the most recently stored chunk under an existing key (a resent chunk);
-- an unknown key changes nothing.
DROP PROCEDURE IF EXISTS spUpdateTampImgData;
DELIMITER //
CREATE PROCEDURE spUpdateTampImgData(IN IdStr VARCHAR(50), IN ImgData LONGTEXT)
BEGIN
  UPDATE temp_image_data t
  SET t.Image_Data = IFNULL(ImgData, '')
  WHERE t.Id_Str = IdStr
  ORDER BY t.Id DESC
  LIMIT 1;
END //
DELIMITER ;

-- 22. Drops every chunk stored under the key.
DROP PROCEDURE IF EXISTS spDeleteTampImgData;
DELIMITER //
CREATE PROCEDURE spDeleteTampImgData(IN IdStr VARCHAR(50))
BEGIN
  DELETE t FROM temp_image_data t WHERE t.Id_Str = IdStr;
END //
DELIMITER ;

-- ================================================================ occasion guests

-- 38. Guests of one occasion (a guest_occasion row, any reply) who are active users of the event,
-- once each, with companion count (active event users whose Parent_Id is the guest) and guest type.
DROP PROCEDURE IF EXISTS spOccassionwiseUser;
DELIMITER //
CREATE PROCEDURE spOccassionwiseUser(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT g.Occ_Id, u.Id AS User_Id, u.FirstName, u.LastName,
    (SELECT COUNT(*) FROM event_users c
      WHERE c.Event_Id = o.Event_Id AND c.Parent_Id = u.Id AND c.Status = 0) AS CompCount,
    u.UserImage,
    (SELECT eu.Guest_Type FROM event_users eu
      WHERE eu.Event_Id = o.Event_Id AND eu.User_Id = u.Id AND eu.Status = 0
      ORDER BY eu.Id LIMIT 1) AS Guest_Type
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  JOIN users u ON u.Id = g.User_Id
  WHERE g.Occ_Id = OccId AND o.Event_Id = EventId
    AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = u.Id AND e2.Status = 0)
    AND g.Id = (SELECT MAX(g2.Id) FROM guest_occasion g2 WHERE g2.Occ_Id = g.Occ_Id AND g2.User_Id = g.User_Id)
  ORDER BY u.FirstName, u.LastName, u.Id;
END //
DELIMITER ;

-- 39. The guests of spOccassionwiseUser filtered by reply, menu and drink.
-- GuestStatus 0 awaiting, 1 attending, 2 declining; any other value (e.g. 3) = every reply.
-- MenuId / DrinkId 0 = any; otherwise the guest's valid (Status 0) choice for the occasion.
DROP PROCEDURE IF EXISTS spGetFilterGuest;
DELIMITER //
CREATE PROCEDURE spGetFilterGuest(IN GuestStatus INT, IN MenuId INT, IN DrinkId INT, IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT g.Occ_Id, u.Id AS User_Id, u.FirstName, u.LastName,
    (SELECT COUNT(*) FROM event_users c
      WHERE c.Event_Id = o.Event_Id AND c.Parent_Id = u.Id AND c.Status = 0) AS CompCount,
    u.UserImage
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  JOIN users u ON u.Id = g.User_Id
  WHERE g.Occ_Id = OccId AND o.Event_Id = EventId
    AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = u.Id AND e2.Status = 0)
    AND g.Id = (SELECT MAX(g2.Id) FROM guest_occasion g2 WHERE g2.Occ_Id = g.Occ_Id AND g2.User_Id = g.User_Id)
    AND (IFNULL(GuestStatus, 3) NOT IN (0, 1, 2) OR g.Guest_Status = GuestStatus)
    AND (IFNULL(MenuId, 0) = 0 OR EXISTS (SELECT 1 FROM guest_menu gm
          WHERE gm.User_Id = u.Id AND gm.OccId = g.Occ_Id AND gm.MenuId = MenuId AND gm.Status = 0))
    AND (IFNULL(DrinkId, 0) = 0 OR EXISTS (SELECT 1 FROM guest_drink gd
          WHERE gd.User_Id = u.Id AND gd.OccId = g.Occ_Id AND gd.DrinkId = DrinkId AND gd.Status = 0))
  ORDER BY u.FirstName, u.LastName, u.Id;
END //
DELIMITER ;

-- 43. Scalar: number of guests spOccassionwiseUser lists (0 when none).
DROP PROCEDURE IF EXISTS spOccUserCount;
DELIMITER //
CREATE PROCEDURE spOccUserCount(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT COUNT(DISTINCT g.User_Id) AS UserCount
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  WHERE g.Occ_Id = OccId AND o.Event_Id = EventId
    AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = g.User_Id AND e2.Status = 0);
END //
DELIMITER ;

-- 59. Scalar: the user's latest reply for the occasion (0 awaiting, 1 attending, 2 declining);
-- no row -> no result (the C# reads 0).
DROP PROCEDURE IF EXISTS spGetGuestOccStatus;
DELIMITER //
CREATE PROCEDURE spGetGuestOccStatus(IN UserId BIGINT, IN OccId BIGINT)
BEGIN
  SELECT g.Guest_Status
  FROM guest_occasion g
  WHERE g.User_Id = UserId AND g.Occ_Id = OccId
  ORDER BY g.Id DESC
  LIMIT 1;
END //
DELIMITER ;

-- 60. The user's guest_occasion rows for the occasion (Id = "OccTableId"), oldest first (last wins).
DROP PROCEDURE IF EXISTS spGetGuestOccStatusTable;
DELIMITER //
CREATE PROCEDURE spGetGuestOccStatusTable(IN UserId BIGINT, IN OccId BIGINT)
BEGIN
  SELECT g.Id, g.Guest_Status
  FROM guest_occasion g
  WHERE g.User_Id = UserId AND g.Occ_Id = OccId
  ORDER BY g.Id;
END //
DELIMITER ;

-- 62. Active users of the event. Orderby 1 = FirstName ASC (then LastName), 2 = LastName ASC,
-- anything else = the order they joined the event. SerchStr (optional; NULL or '' = no filter)
-- matches any part of the first name, last name or "First Last".
DROP PROCEDURE IF EXISTS spGetEventUserOrderBy;
DELIMITER //
CREATE PROCEDURE spGetEventUserOrderBy(IN EventId BIGINT, IN Orderby INT, IN SerchStr VARCHAR(50))
BEGIN
  SELECT u.Id AS User_Id, u.FirstName, u.LastName, u.Adult_Status, u.GenderId
  FROM users u
  JOIN (SELECT eu.User_Id, MIN(eu.Id) AS Join_Id FROM event_users eu
        WHERE eu.Event_Id = EventId AND eu.Status = 0 GROUP BY eu.User_Id) j ON j.User_Id = u.Id
  WHERE IFNULL(SerchStr, '') = ''
     OR CONCAT(u.FirstName, ' ', u.LastName) LIKE CONCAT('%', SerchStr, '%')
  ORDER BY
    CASE WHEN Orderby = 1 THEN u.FirstName WHEN Orderby = 2 THEN u.LastName ELSE '' END,
    CASE WHEN Orderby = 1 THEN u.LastName WHEN Orderby = 2 THEN u.FirstName ELSE '' END,
    j.Join_Id;
END //
DELIMITER ;

-- 63. The user's guest rows for the occasion(s) of the event. OccId is text: one id, or several
-- separated by ',' or '_'. Oldest first (callers keep the last row's Guest_Status).
DROP PROCEDURE IF EXISTS spGetUserAllOneOcc;
DELIMITER //
CREATE PROCEDURE spGetUserAllOneOcc(IN UserId BIGINT, IN EventId BIGINT, IN OccId VARCHAR(50))
BEGIN
  SELECT g.Id, g.Occ_Id, o.Occ_Name, g.Guest_Status
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  WHERE g.User_Id = UserId AND o.Event_Id = EventId
    AND FIND_IN_SET(CAST(g.Occ_Id AS CHAR), REPLACE(REPLACE(IFNULL(OccId, ''), ' ', ''), '_', ',')) > 0
  ORDER BY g.Id;
END //
DELIMITER ;

-- 101. As spGetUserAllOneOcc, only the rows whose reply equals Type (0 awaiting, 1 attending,
-- 2 declining; the caller handles Type 3 "not invited" itself).
DROP PROCEDURE IF EXISTS spGetUserAllOneOccByType;
DELIMITER //
CREATE PROCEDURE spGetUserAllOneOccByType(IN UserId BIGINT, IN EventId BIGINT, IN OccId VARCHAR(50), IN Type INT)
BEGIN
  SELECT g.Id, g.Occ_Id, o.Occ_Name, g.Guest_Status
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  WHERE g.User_Id = UserId AND o.Event_Id = EventId
    AND FIND_IN_SET(CAST(g.Occ_Id AS CHAR), REPLACE(REPLACE(IFNULL(OccId, ''), ' ', ''), '_', ',')) > 0
    AND g.Guest_Status = Type
  ORDER BY g.Id;
END //
DELIMITER ;

-- 64. Scalar: number of active companions (event users with Parent_Id = ParentId) in the event.
DROP PROCEDURE IF EXISTS spGetParentCompCount;
DELIMITER //
CREATE PROCEDURE spGetParentCompCount(IN ParentId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT COUNT(*) AS CompCount
  FROM event_users eu
  WHERE eu.Event_Id = EventId AND eu.Parent_Id = ParentId AND eu.Parent_Id <> 0 AND eu.Status = 0;
END //
DELIMITER ;

-- 65. The main guest a companion came with (no row when the user is not a companion).
DROP PROCEDURE IF EXISTS spGetCompParentName;
DELIMITER //
CREATE PROCEDURE spGetCompParentName(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT eu.Parent_Id, p.FirstName, p.LastName
  FROM event_users eu
  JOIN users p ON p.Id = eu.Parent_Id
  WHERE eu.Event_Id = EventId AND eu.User_Id = UserId AND eu.Parent_Id <> 0 AND eu.Status = 0
  ORDER BY eu.Id;
END //
DELIMITER ;

-- 66. Every user with a guest row (any reply) for the occasion of the event, once each.
DROP PROCEDURE IF EXISTS spGetEventAllGuest;
DELIMITER //
CREATE PROCEDURE spGetEventAllGuest(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT u.Id AS User_Id, u.FirstName, u.LastName, u.GenderId, IFNULL(gm.Gender, '') AS Gender, u.Adult_Status
  FROM users u
  LEFT JOIN gender_master gm ON gm.Id = u.GenderId
  WHERE EXISTS (SELECT 1 FROM guest_occasion g JOIN occasions o ON o.Id = g.Occ_Id
                WHERE g.Occ_Id = OccId AND o.Event_Id = EventId AND g.User_Id = u.Id)
  ORDER BY u.FirstName, u.LastName, u.Id;
END //
DELIMITER ;

-- 67. The user's name, when the user belongs to the event (no row otherwise).
DROP PROCEDURE IF EXISTS spGetEventUserName;
DELIMITER //
CREATE PROCEDURE spGetEventUserName(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT u.Id AS User_Id, u.FirstName, u.LastName
  FROM users u
  WHERE u.Id = UserId
    AND EXISTS (SELECT 1 FROM event_users eu WHERE eu.Event_Id = EventId AND eu.User_Id = u.Id AND eu.Status = 0);
END //
DELIMITER ;

-- 70. The user's seat for the occasion: one row per valid chair of a valid table of the occasion
-- holding the user (none = no table), with the user's latest valid menu and drink choice and the
-- guest_occasion id.
DROP PROCEDURE IF EXISTS spGetUserOccEventTable;
DELIMITER //
CREATE PROCEDURE spGetUserOccEventTable(IN UserId BIGINT, IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT tc.Id, tm.Id AS Table_Id, tm.Table_Name,
    IFNULL(gm.MenuId, 0) AS MenuId, IFNULL(mm.Menu_Type, '') AS Menu_Type,
    IFNULL(gd.DrinkId, 0) AS DrinkId, IFNULL(dm.Drink_Type, '') AS Drink_Type,
    IFNULL((SELECT MAX(g.Id) FROM guest_occasion g WHERE g.Occ_Id = OccId AND g.User_Id = UserId), 0) AS OccTableId
  FROM table_chairs tc
  JOIN table_master tm ON tm.Id = tc.Table_Id AND tm.Status = 0
  JOIN occasions o ON o.Id = tm.Occ_Id
  LEFT JOIN guest_menu gm ON gm.Id = (SELECT MAX(gm2.Id) FROM guest_menu gm2
      WHERE gm2.User_Id = UserId AND gm2.OccId = OccId AND gm2.Status = 0)
  LEFT JOIN menu_master mm ON mm.Id = gm.MenuId
  LEFT JOIN guest_drink gd ON gd.Id = (SELECT MAX(gd2.Id) FROM guest_drink gd2
      WHERE gd2.User_Id = UserId AND gd2.OccId = OccId AND gd2.Status = 0)
  LEFT JOIN drink_master dm ON dm.Id = gd.DrinkId
  WHERE tc.Guest_Id = UserId AND tc.Status = 0 AND tm.Occ_Id = OccId AND o.Event_Id = EventId
  ORDER BY tc.Id;
END //
DELIMITER ;

-- 105. Occasions of the event included in RSVP schedule RSVPSchId; schedule 0 = every occasion.
DROP PROCEDURE IF EXISTS spGetRSVPScheduleOcc;
DELIMITER //
CREATE PROCEDURE spGetRSVPScheduleOcc(IN RSVPSchId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT o.Id AS Occ_Id, o.Occ_Name
  FROM occasions o
  WHERE o.Event_Id = EventId
    AND (RSVPSchId = 0 OR EXISTS (
          SELECT 1 FROM rsvp_schedule_occ rso
          JOIN rsvp_schedule rs ON rs.Id = rso.RSVP_Schedule_Id
          WHERE rso.RSVP_Schedule_Id = RSVPSchId AND rs.Event_Id = EventId AND rso.Occ_Id = o.Id))
  ORDER BY o.Id;
END //
DELIMITER ;

-- ---------------------------------------------------------------- home screen: couple, countdown, modules

-- The event's date and status code as text "yyyy-MM-dd,status" (the caller splits at the comma);
-- no row (unknown event) gives NULL, which the caller reads as "".
DROP PROCEDURE IF EXISTS spGetEventCurrentStatus;
DELIMITER //
CREATE PROCEDURE spGetEventCurrentStatus(IN eventid BIGINT)
BEGIN
  SELECT CONCAT(DATE_FORMAT(e.Event_Date, '%Y-%m-%d'), ',', e.Status) AS CurrentStatus
  FROM events e WHERE e.Id = eventid;
END //
DELIMITER ;

-- The couple (role 1, groom 2 / bride 3) with description and image, in the same order as
-- spGetEventBrideGroom (groom first); at most two rows because every caller keeps them in two slots.
DROP PROCEDURE IF EXISTS spGetEventBrideGroomWeb;
DELIMITER //
CREATE PROCEDURE spGetEventBrideGroomWeb(IN EventId BIGINT)
BEGIN
  SELECT DISTINCT u.Id AS User_Id, u.FirstName, u.LastName, u.UserType_Id, u.UserDescr, u.UserImage
  FROM event_users eu
  JOIN users u ON u.Id = eu.User_Id
  WHERE eu.Event_Id = EventId AND eu.Role_Id = 1 AND eu.Status = 0 AND u.UserType_Id IN (2, 3)
  ORDER BY u.UserType_Id, u.Id
  LIMIT 2;
END //
DELIMITER ;

-- Countdown row for the home screen: the next occasion dated today or later; when there is none,
-- the event's own date (1900-01-01 = no date yet) with an empty occasion name.
-- Status = days to go counting the day itself (0 once passed or undated), NoOfDays = calendar days
-- from today to Date (negative once passed, 0 when undated).
DROP PROCEDURE IF EXISTS spGetEventCurrentStatusDate;
DELIMITER //
CREATE PROCEDURE spGetEventCurrentStatusDate(IN EventId BIGINT)
BEGIN
  SELECT CASE WHEN DATE(c.CDate) = '1900-01-01' THEN 0
              ELSE GREATEST(DATEDIFF(c.CDate, CURDATE()) + 1, 0) END AS Status,
         c.CDate AS Date,
         CASE WHEN DATE(c.CDate) = '1900-01-01' THEN 0
              ELSE DATEDIFF(c.CDate, CURDATE()) END AS NoOfDays,
         c.OccName
  FROM (
    SELECT 0 AS Pick, o.Occ_Date AS CDate, o.Occ_Time AS CTime, o.Id AS CId, o.Occ_Name AS OccName
    FROM occasions o
    WHERE o.Event_Id = EventId AND DATE(o.Occ_Date) <> '1900-01-01' AND DATE(o.Occ_Date) >= CURDATE()
    UNION ALL
    SELECT 1, e.Event_Date, '1900-01-01 00:00:00', e.Id, ''
    FROM events e WHERE e.Id = EventId
  ) c
  ORDER BY c.Pick, c.CDate, c.CTime, c.CId
  LIMIT 1;
END //
DELIMITER ;

-- Modules the role may view, in menu order.
DROP PROCEDURE IF EXISTS spGetShowRoleModules;
DELIMITER //
CREATE PROCEDURE spGetShowRoleModules(IN vRoleId BIGINT)
BEGIN
  SELECT m.Id AS ModuleId, m.Name
  FROM role_module rm
  JOIN module_master m ON m.Id = rm.Module_Id
  WHERE rm.Role_Id = vRoleId AND rm.Can_View = 1
  ORDER BY m.Sort_Order, m.Id;
END //
DELIMITER ;

-- ---------------------------------------------------------------- save the date

-- Active templates.
DROP PROCEDURE IF EXISTS spGetSaveTheDateMaster;
DELIMITER //
CREATE PROCEDURE spGetSaveTheDateMaster()
BEGIN
  SELECT m.Id, m.Image_Name FROM std_master m WHERE m.Is_Active = 1 ORDER BY m.Id;
END //
DELIMITER ;

-- Text layers of one template, each with the template's background image.
DROP PROCEDURE IF EXISTS spGetSaveTheDateDateils;
DELIMITER //
CREATE PROCEDURE spGetSaveTheDateDateils(IN STDId BIGINT)
BEGIN
  SELECT d.Data_Text, d.ImageSize, d.ImageFont, d.ImageColor, d.ImagehorizonX, d.ImageverticalY, d.ImageFlag,
         COALESCE((SELECT b.BackGround_Image FROM std_background_image b
                   WHERE b.STD_Master_Id = d.STD_Master_Id ORDER BY b.Id LIMIT 1), '') AS BackGround_Image
  FROM std_master_details d
  WHERE d.STD_Master_Id = STDId
  ORDER BY d.Sort_Order, d.Id;
END //
DELIMITER ;

-- Stores a design of the event: rendered image, background id, template id.
DROP PROCEDURE IF EXISTS spStoreSaveTheDate;
DELIMITER //
CREATE PROCEDURE spStoreSaveTheDate(IN ImageName VARCHAR(50), IN Eventd BIGINT, IN CreatedBy BIGINT,
  IN CreatedOn DATETIME, IN BSTDId INT, IN STDId BIGINT)
BEGIN
  INSERT INTO std_design (Event_Id, ImageName, BSTDId, STD_Master_Id, Favorite_Flag, Selected_Flag, Created_By, Created_On)
  VALUES (Eventd, ImageName, BSTDId, STDId, 0, 0, CreatedBy, COALESCE(CreatedOn, NOW()));
END //
DELIMITER ;

-- The design(s) matching what spStoreSaveTheDate stored, oldest first (the caller keeps the last).
DROP PROCEDURE IF EXISTS spGetSaveTheDateId;
DELIMITER //
CREATE PROCEDURE spGetSaveTheDateId(IN ImageName VARCHAR(50), IN Eventd BIGINT, IN CreatedBy BIGINT, IN BSTDId INT)
BEGIN
  SELECT s.Id, s.ImageName, s.Favorite_Flag, s.Selected_Flag
  FROM std_design s
  WHERE s.Event_Id = Eventd AND s.ImageName = ImageName AND s.Created_By = CreatedBy AND s.BSTDId = BSTDId
  ORDER BY s.Id;
END //
DELIMITER ;

-- One text layer of a stored design.
DROP PROCEDURE IF EXISTS spStoreSaveTheDateDetails;
DELIMITER //
CREATE PROCEDURE spStoreSaveTheDateDetails(IN STDId BIGINT, IN SSData VARCHAR(200), IN ImageSize VARCHAR(50),
  IN ImageFont VARCHAR(50), IN ImageColor VARCHAR(50), IN ImagehorizonX VARCHAR(50), IN ImageverticalY VARCHAR(50),
  IN ImageFlag VARCHAR(50))
BEGIN
  INSERT INTO std_design_details (STD_Id, Data_Text, ImageSize, ImageFont, ImageColor, ImagehorizonX, ImageverticalY, ImageFlag)
  VALUES (STDId, COALESCE(SSData, ''), COALESCE(ImageSize, ''), COALESCE(ImageFont, ''), COALESCE(ImageColor, ''),
          COALESCE(ImagehorizonX, ''), COALESCE(ImageverticalY, ''), COALESCE(NULLIF(ImageFlag, ''), '0'));
END //
DELIMITER ;

-- The event's stored designs, oldest first (so the last row is the most recent design).
DROP PROCEDURE IF EXISTS spGetSaveTheDate;
DELIMITER //
CREATE PROCEDURE spGetSaveTheDate(IN EventId BIGINT)
BEGIN
  SELECT s.Id, s.ImageName, s.Favorite_Flag, s.Selected_Flag
  FROM std_design s WHERE s.Event_Id = EventId ORDER BY s.Id;
END //
DELIMITER ;

-- Text layers of a stored design, in the order stored.
DROP PROCEDURE IF EXISTS spGetEventSTDDetails;
DELIMITER //
CREATE PROCEDURE spGetEventSTDDetails(IN STDId BIGINT)
BEGIN
  SELECT d.Data_Text, d.ImageSize, d.ImageFont, d.ImageColor, d.ImagehorizonX, d.ImageverticalY, d.ImageFlag
  FROM std_design_details d WHERE d.STD_Id = STDId ORDER BY d.Id;
END //
DELIMITER ;

-- Background id and image of a stored design of the event.
DROP PROCEDURE IF EXISTS spGetSTDBackgroundImage;
DELIMITER //
CREATE PROCEDURE spGetSTDBackgroundImage(IN STDId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT s.BSTDId, COALESCE(b.BackGround_Image, '') AS BackGround_Image
  FROM std_design s
  LEFT JOIN std_background_image b ON b.Id = s.BSTDId
  WHERE s.Id = STDId AND s.Event_Id = EventId
  ORDER BY s.Id;
END //
DELIMITER ;

-- Marks a design of the event as a favourite (several designs may be favourites).
DROP PROCEDURE IF EXISTS spStoreSTDFavorite;
DELIMITER //
CREATE PROCEDURE spStoreSTDFavorite(IN STDId BIGINT, IN EventId BIGINT)
BEGIN
  UPDATE std_design s SET s.Favorite_Flag = 1 WHERE s.Id = STDId AND s.Event_Id = EventId;
END //
DELIMITER ;

-- Makes a design the event's selected one: exactly that design of the event keeps Selected_Flag 1.
DROP PROCEDURE IF EXISTS spStoreSTDSelect;
DELIMITER //
CREATE PROCEDURE spStoreSTDSelect(IN STDId BIGINT, IN EventId BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM std_design s WHERE s.Id = STDId AND s.Event_Id = EventId) THEN
    UPDATE std_design s SET s.Selected_Flag = IF(s.Id = STDId, 1, 0) WHERE s.Event_Id = EventId;
  END IF;
END //
DELIMITER ;

-- Stored procedures of the sibling modules (src/Guest, src/Budgets, src/TaskMaster, src/PhotoAlbum, src/ACLs,
-- src/AccountUsers). Parameter names are the C# SqlParameter names without '@'; every column is qualified with a table alias,
-- because an unqualified name equal to a parameter means the parameter. Result columns carry the names the
-- C# reads. No new tables: all come from db/schema.sql.
-- Roles (event_users.Role_Id): 1 couple, 2 host, 3 co-planner ("planners", who see everything), 4 guest.

SET NAMES utf8mb4;

-- ================================================================ Guest.Guest

-- Scalar: the user's role within the event; no row (not a member) -> NULL scalar -> 0 in C#.
DROP PROCEDURE IF EXISTS spGetUserEventRole;
DELIMITER //
CREATE PROCEDURE spGetUserEventRole(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT eu.Role_Id AS RoleId
  FROM event_users eu
  WHERE eu.User_Id = UserId AND eu.Event_Id = EventId AND eu.Status = 0
  ORDER BY eu.Id
  LIMIT 1;
END //
DELIMITER ;

-- Scalar: the user's account-level role (users.Role_Id); unknown user -> 0 in C#.
DROP PROCEDURE IF EXISTS spGetUserRole;
DELIMITER //
CREATE PROCEDURE spGetUserRole(IN UserId BIGINT)
BEGIN
  SELECT u.Role_Id AS RoleId
  FROM users u
  WHERE u.Id = UserId;
END //
DELIMITER ;

-- Groups of the event the user may add guests to, with the quota (summed over the user's access rows).
-- Planners (roles 1-3) get every group of the event, with quota 0 where they have no access row.
DROP PROCEDURE IF EXISTS spGetUserGroupAccess;
DELIMITER //
CREATE PROCEDURE spGetUserGroupAccess(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT g.Id AS GroupId, g.Group_Name AS GroupName, COALESCE(SUM(a.Allowed_Count), 0) AS AllowedCount
  FROM user_group g
  LEFT JOIN user_group_access a ON a.Group_Id = g.Id AND a.User_Id = UserId AND a.Event_Id = g.Event_Id
  WHERE g.Event_Id = EventId
  GROUP BY g.Id, g.Group_Name
  HAVING COUNT(a.Id) > 0
      OR EXISTS (SELECT 1 FROM event_users eu
                 WHERE eu.User_Id = UserId AND eu.Event_Id = EventId AND eu.Status = 0 AND eu.Role_Id IN (1, 2, 3))
  ORDER BY g.Id;
END //
DELIMITER ;

-- Guests the user added into the group (companions left out), each with its number of active companions.
DROP PROCEDURE IF EXISTS spGetUserWithCompCountAddByUserGroupIdNoComp;
DELIMITER //
CREATE PROCEDURE spGetUserWithCompCountAddByUserGroupIdNoComp(IN UserId BIGINT, IN EventId BIGINT, IN GroupId BIGINT)
BEGIN
  SELECT eu.User_Id AS UserId,
         (SELECT COUNT(*) FROM event_users c
          WHERE c.Event_Id = eu.Event_Id AND c.Parent_Id = eu.User_Id AND c.Status = 0) AS CompCount
  FROM event_users eu
  WHERE eu.Event_Id = EventId AND eu.User_Group_Id = GroupId AND eu.Added_By = UserId
    AND eu.Parent_Id = 0 AND eu.Status = 0
  ORDER BY eu.Id;
END //
DELIMITER ;

-- Active companions of the guest within the event (event_users.Parent_Id = the guest).
DROP PROCEDURE IF EXISTS spGetGuestCompanions;
DELIMITER //
CREATE PROCEDURE spGetGuestCompanions(IN GuestId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT c.User_Id AS UserId
  FROM event_users c
  WHERE c.Event_Id = EventId AND c.Parent_Id = GuestId AND c.Status = 0
  ORDER BY c.Id;
END //
DELIMITER ;

-- One user: id, "First Last", mobile number and the dialing code of the user's country ('' when none).
DROP PROCEDURE IF EXISTS spGetUserDetailsById;
DELIMITER //
CREATE PROCEDURE spGetUserDetailsById(IN UserId BIGINT)
BEGIN
  SELECT u.Id AS UserId, TRIM(CONCAT(u.FirstName, ' ', u.LastName)) AS UserName, u.Mobile_Number AS UserPhone,
         COALESCE(c.Dialing_Code, '') AS DialingCode
  FROM users u
  LEFT JOIN country_master c ON c.Id = u.Country_Id
  WHERE u.Id = UserId;
END //
DELIMITER ;

-- Active event users attending the occasion (Guest_Status 1), once each.
DROP PROCEDURE IF EXISTS spGetAllGuest;
DELIMITER //
CREATE PROCEDURE spGetAllGuest(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT DISTINCT g.User_Id AS UserId
  FROM guest_occasion g
  JOIN occasions o ON o.Id = g.Occ_Id
  WHERE g.Occ_Id = OccId AND o.Event_Id = EventId AND g.Guest_Status = 1
    AND EXISTS (SELECT 1 FROM event_users e2 WHERE e2.Event_Id = o.Event_Id AND e2.User_Id = g.User_Id AND e2.Status = 0)
  ORDER BY g.User_Id;
END //
DELIMITER ;

-- Guests seated on a valid chair of a valid table of the occasion, once each.
DROP PROCEDURE IF EXISTS spGetChairAllocatUser;
DELIMITER //
CREATE PROCEDURE spGetChairAllocatUser(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT DISTINCT c.Guest_Id AS UserId
  FROM table_chairs c
  JOIN table_master t ON t.Id = c.Table_Id
  JOIN occasions o ON o.Id = t.Occ_Id
  WHERE t.Occ_Id = OccId AND o.Event_Id = EventId AND t.Status = 0 AND c.Status = 0 AND c.Guest_Id <> 0
  ORDER BY c.Guest_Id;
END //
DELIMITER ;

-- Valid chairs with no guest on the valid tables of the occasion.
DROP PROCEDURE IF EXISTS spGetEmptyChairList;
DELIMITER //
CREATE PROCEDURE spGetEmptyChairList(IN OccId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT c.Id AS ChairId
  FROM table_chairs c
  JOIN table_master t ON t.Id = c.Table_Id
  JOIN occasions o ON o.Id = t.Occ_Id
  WHERE t.Occ_Id = OccId AND o.Event_Id = EventId AND t.Status = 0 AND c.Status = 0 AND c.Guest_Id = 0
  ORDER BY t.Id, c.Chair_No;
END //
DELIMITER ;

-- ================================================================ Guest.GuestWeb

-- Occasions of the event the user has a guest row for; dated ones first by date and time, then undated
-- ones ('1900-01-01') by priority.
DROP PROCEDURE IF EXISTS spGetGuestOccassion;
DELIMITER //
CREATE PROCEDURE spGetGuestOccassion(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT o.Id AS OccId, o.Venue_Id AS VenueId, COALESCE(v.Venue_Name, '') AS VenueName, o.Occ_Name AS OccName,
         o.Occ_Date AS OccDate, o.Occ_Time AS OccTime, o.Event_Image AS EventImage
  FROM occasions o
  LEFT JOIN venue_master v ON v.Id = o.Venue_Id
  WHERE o.Event_Id = EventId
    AND EXISTS (SELECT 1 FROM guest_occasion g WHERE g.Occ_Id = o.Id AND g.User_Id = UserId)
  ORDER BY (o.Occ_Date = '1900-01-01 00:00:00'), o.Occ_Date, o.Occ_Time, o.Reorder, o.Id;
END //
DELIMITER ;

-- ================================================================ Budgets.BudgetMgnt

-- Budget rows of the event (several rows per item are summed by the caller).
DROP PROCEDURE IF EXISTS spGetBudgetData;
DELIMITER //
CREATE PROCEDURE spGetBudgetData(IN EventId BIGINT)
BEGIN
  SELECT b.Item_Id AS ItemId, b.Budget_Amt AS BudgetAmt
  FROM event_budget b
  WHERE b.Event_Id = EventId
  ORDER BY b.Id;
END //
DELIMITER ;

-- Budget item master list.
DROP PROCEDURE IF EXISTS spGetItemMaster;
DELIMITER //
CREATE PROCEDURE spGetItemMaster()
BEGIN
  SELECT i.Id AS ItemId, i.Item_Name AS ItemName, i.Color_Name AS ColorName
  FROM budget_item_master i
  ORDER BY i.Id;
END //
DELIMITER ;

-- Scalar: the event's total wedding budget (events.Wedding_Budget). When none is set (0), the sum of the
-- event's budget rows, so item shares still add up to 100. Unknown event -> no row -> 0 in C#.
DROP PROCEDURE IF EXISTS spGetWeddingBudAmt;
DELIMITER //
CREATE PROCEDURE spGetWeddingBudAmt(IN EventId BIGINT)
BEGIN
  SELECT CASE WHEN e.Wedding_Budget > 0 THEN e.Wedding_Budget
              ELSE (SELECT COALESCE(SUM(b.Budget_Amt), 0) FROM event_budget b WHERE b.Event_Id = e.Id) END AS WeddingBudAmt
  FROM events e
  WHERE e.Id = EventId;
END //
DELIMITER ;

-- ================================================================ TaskMaster.TaskMgnt

-- At most five pending (IsDone 0) tasks of the event, earliest due first. Planners (roles 1-3) see every
-- task of the event; anyone else sees the tasks they created, are assigned to, or that were given to a
-- group they belong to (invited under or have access to).
DROP PROCEDURE IF EXISTS spGetTop5PenddingTask;
DELIMITER //
CREATE PROCEDURE spGetTop5PenddingTask(IN EventId BIGINT, IN UserId BIGINT)
BEGIN
  SELECT t.Id AS TaskId, t.Task_Name AS TaskName, t.Task_Date AS TaskDate, t.IsDone AS IsDone,
         t.Remind_Date AS RemindDate
  FROM task_mgnt t
  WHERE t.Event_Id = EventId AND t.IsDone = 0
    AND (EXISTS (SELECT 1 FROM event_users eu
                 WHERE eu.User_Id = UserId AND eu.Event_Id = EventId AND eu.Status = 0 AND eu.Role_Id IN (1, 2, 3))
         OR t.Assign_To_Id = UserId
         OR t.Created_By = UserId
         OR EXISTS (SELECT 1 FROM user_group_task gt
                    WHERE gt.Task_Id = t.Id AND gt.Event_Id = EventId
                      AND (gt.Group_Id IN (SELECT eu2.User_Group_Id FROM event_users eu2
                                           WHERE eu2.User_Id = UserId AND eu2.Event_Id = EventId
                                             AND eu2.Status = 0 AND eu2.User_Group_Id <> 0)
                           OR gt.Group_Id IN (SELECT a.Group_Id FROM user_group_access a
                                              WHERE a.User_Id = UserId AND a.Event_Id = EventId))))
  ORDER BY t.Task_Date, t.Id
  LIMIT 5;
END //
DELIMITER ;

-- ================================================================ PhotoAlbum.PhotoAlbumCL

-- Albums of the event with occasion and event names. Planners (roles 1-3) see all; anyone else sees the
-- whole-event albums (Occ_Id 0) and those of occasions they have a guest row for.
DROP PROCEDURE IF EXISTS spGetPhotoAlbumDetails;
DELIMITER //
CREATE PROCEDURE spGetPhotoAlbumDetails(IN EventId BIGINT, IN UserId BIGINT)
BEGIN
  SELECT a.Id AS AlbumId, a.Album_Name AS AlbumName, a.Occ_Id AS OccId, COALESCE(o.Occ_Name, '') AS OccName,
         a.Event_Id AS EventId, COALESCE(e.Event_Name, '') AS EventName
  FROM photo_album a
  LEFT JOIN occasions o ON o.Id = a.Occ_Id
  LEFT JOIN events e ON e.Id = a.Event_Id
  WHERE a.Event_Id = EventId
    AND (EXISTS (SELECT 1 FROM event_users eu
                 WHERE eu.User_Id = UserId AND eu.Event_Id = EventId AND eu.Status = 0 AND eu.Role_Id IN (1, 2, 3))
         OR a.Occ_Id = 0
         OR EXISTS (SELECT 1 FROM guest_occasion g WHERE g.Occ_Id = a.Occ_Id AND g.User_Id = UserId))
  ORDER BY a.Id;
END //
DELIMITER ;

-- Comments on the album, oldest first.
DROP PROCEDURE IF EXISTS spGetAlbumComment;
DELIMITER //
CREATE PROCEDURE spGetAlbumComment(IN AlbumId BIGINT)
BEGIN
  SELECT c.Id AS CommentId
  FROM album_comment c
  WHERE c.Album_Id = AlbumId
  ORDER BY c.Id;
END //
DELIMITER ;

-- Scalar: number of users who like the album.
DROP PROCEDURE IF EXISTS spGetAlbuLikeCount;
DELIMITER //
CREATE PROCEDURE spGetAlbuLikeCount(IN AlbumId BIGINT)
BEGIN
  SELECT COUNT(DISTINCT l.User_Id) AS LikeCount
  FROM album_like l
  WHERE l.Album_Id = AlbumId;
END //
DELIMITER ;

-- Scalar: number of photos in the album.
DROP PROCEDURE IF EXISTS spGetAlbumPhotoCount;
DELIMITER //
CREATE PROCEDURE spGetAlbumPhotoCount(IN AlbumId BIGINT)
BEGIN
  SELECT COUNT(*) AS PhotoCount
  FROM album_photo p
  WHERE p.Album_Id = AlbumId;
END //
DELIMITER ;

-- ================================================================ ACLs.ACLDbHelper

-- Modules the role may view, in display order (ModuleId first, then the name).
DROP PROCEDURE IF EXISTS spGetShowTimeModules;
DELIMITER //
CREATE PROCEDURE spGetShowTimeModules(IN RoleId BIGINT)
BEGIN
  SELECT m.Id AS ModuleId, m.Name AS ModuleName
  FROM role_module r
  JOIN module_master m ON m.Id = r.Module_Id
  WHERE r.Role_Id = RoleId AND r.Can_View = 1
  ORDER BY m.Sort_Order, m.Id;
END //
DELIMITER ;

-- Groups of the event the user has access to (may add guests into); no row = none.
DROP PROCEDURE IF EXISTS spCheckUserHasGroup;
DELIMITER //
CREATE PROCEDURE spCheckUserHasGroup(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT DISTINCT a.Group_Id AS GroupId
  FROM user_group_access a
  JOIN user_group g ON g.Id = a.Group_Id
  WHERE a.User_Id = UserId AND a.Event_Id = EventId
  ORDER BY a.Group_Id;
END //
DELIMITER ;

-- Tasks of the event (done or not) assigned to the user or given to a group the user belongs to (invited
-- under or has access to); no row = none.
DROP PROCEDURE IF EXISTS spCheckUserHasTask;
DELIMITER //
CREATE PROCEDURE spCheckUserHasTask(IN UserId BIGINT, IN EventId BIGINT)
BEGIN
  SELECT t.Id AS TaskId
  FROM task_mgnt t
  WHERE t.Event_Id = EventId
    AND (t.Assign_To_Id = UserId
         OR EXISTS (SELECT 1 FROM user_group_task gt
                    WHERE gt.Task_Id = t.Id AND gt.Event_Id = EventId
                      AND (gt.Group_Id IN (SELECT eu.User_Group_Id FROM event_users eu
                                           WHERE eu.User_Id = UserId AND eu.Event_Id = EventId
                                             AND eu.Status = 0 AND eu.User_Group_Id <> 0)
                           OR gt.Group_Id IN (SELECT a.Group_Id FROM user_group_access a
                                              WHERE a.User_Id = UserId AND a.Event_Id = EventId))))
  ORDER BY t.Id;
END //
DELIMITER ;

-- ================================================================ AccountUsers.UserAccount

-- Country pick list, by name; CountryCode is the ISO country code.
DROP PROCEDURE IF EXISTS spGetCountryList;
DELIMITER //
CREATE PROCEDURE spGetCountryList()
BEGIN
  SELECT c.Id AS CountryId, c.CountryName AS CountryName, c.Country_Code AS CountryCode
  FROM country_master c
  ORDER BY c.CountryName;
END //
DELIMITER ;
