-- Master-list rows for the wedding database (load after db/schema.sql). No events, users or guests:
-- tests create their own. Re-runnable on its own: each master table is emptied first. Ids are explicit
-- so that code, tests and procedures can rely on them.
SET NAMES utf8mb4;

TRUNCATE TABLE gender_master;        TRUNCATE TABLE user_type_master;  TRUNCATE TABLE role_master;
TRUNCATE TABLE menu_master;          TRUNCATE TABLE drink_master;      TRUNCATE TABLE dress_code_master;
TRUNCATE TABLE table_type_master;    TRUNCATE TABLE relation_master;   TRUNCATE TABLE event_type_master;
TRUNCATE TABLE event_sub_type_master; TRUNCATE TABLE event_sub_type_occ; TRUNCATE TABLE task_category_master;
TRUNCATE TABLE default_task;         TRUNCATE TABLE std_master;        TRUNCATE TABLE std_master_details;
TRUNCATE TABLE std_background_image; TRUNCATE TABLE country_master;    TRUNCATE TABLE budget_item_master;
TRUNCATE TABLE module_master;        TRUNCATE TABLE role_module;

-- Genders
INSERT INTO gender_master (Id, Gender) VALUES (1,'Male'),(2,'Female'),(3,'Other');

-- User types (users.UserType_Id): 2 groom and 3 bride make up the couple; SaveTheDate treats 3 as the bride.
INSERT INTO user_type_master (Id, User_Type) VALUES (1,'Planner'),(2,'Groom'),(3,'Bride'),(4,'Guest'),(5,'Companion');

-- Roles (event_users.Role_Id, users.Role_Id, role_module.Role_Id): 4 = guest.
INSERT INTO role_master (Id, Role_Name) VALUES (1,'Couple'),(2,'Host'),(3,'Co-planner'),(4,'Guest');

-- Menus, drinks, dress codes
INSERT INTO menu_master (Id, Menu_Type) VALUES
  (1,'Vegetarian'),(2,'Non-Vegetarian'),(3,'Vegan'),(4,'Gluten Free'),(5,'Kids Menu');
INSERT INTO drink_master (Id, Drink_Type) VALUES
  (1,'Soft Drinks'),(2,'Juice'),(3,'Wine'),(4,'Beer'),(5,'Champagne'),(6,'Mocktails');
INSERT INTO dress_code_master (Id, Dress_Code, Dress_Type) VALUES
  (1,'Black Tie','Man'),(2,'Lounge Suit','Man'),(3,'Smart Casual','Man'),(4,'Traditional Sherwani','Man'),
  (5,'Evening Gown','Woman'),(6,'Cocktail Dress','Woman'),(7,'Smart Casual','Woman'),(8,'Traditional Saree','Woman');

-- Table types
INSERT INTO table_type_master (Id, Table_Type) VALUES (1,'Round'),(2,'Rectangular'),(3,'Square'),(4,'Oval');

-- Relations
INSERT INTO relation_master (Id, Relation_Name) VALUES
  (1,'Family'),(2,'Friend'),(3,'Colleague'),(4,'Neighbour'),(5,'Relative'),(6,'Other');

-- Event types, sub-types and their suggested occasions
INSERT INTO event_type_master (Id, Event_Type) VALUES (1,'Wedding'),(2,'Engagement'),(3,'Anniversary');
INSERT INTO event_sub_type_master (Id, Event_Type_Id, EventSub_Type) VALUES
  (1,1,'Christian Wedding'),(2,1,'Hindu Wedding'),(3,1,'Civil Wedding'),
  (4,2,'Engagement Party'),(5,3,'Silver Anniversary');
INSERT INTO event_sub_type_occ (Id, Event_Sub_Type_Id, Occ_Type, Sort_Order) VALUES
  (1,1,'Ceremony',1),(2,1,'Reception',2),(3,1,'Rehearsal Dinner',3),
  (4,2,'Mehendi',1),(5,2,'Sangeet',2),(6,2,'Wedding Ceremony',3),(7,2,'Reception',4),
  (8,3,'Civil Ceremony',1),(9,3,'Wedding Breakfast',2),
  (10,4,'Engagement Party',1),(11,5,'Anniversary Dinner',1);

-- Task categories and default tasks (due DaysBefore days before the event date)
INSERT INTO task_category_master (Id, Category_Name) VALUES
  (1,'Venue'),(2,'Guests'),(3,'Catering'),(4,'Attire'),(5,'Stationery');
INSERT INTO default_task (Id, TaskList, DaysBefore, Category_Id, Is_Active) VALUES
  (1,'Book the venue',365,1,1),
  (2,'Draw up the guest list',300,2,1),
  (3,'Send save-the-date cards',180,5,1),
  (4,'Choose the wedding outfits',120,4,1),
  (5,'Send invitations',90,5,1),
  (6,'Confirm menus and drinks with the caterer',30,3,1),
  (7,'Finalise the seating plan',7,2,1);

-- Save-the-date templates, one background each (background Id = template Id), and their text layers.
-- ImageFlag: 1 address, 2 bride name, 3 fixed text (Data_Text), 4 groom name, 5 date, 6 time, 7 city.
INSERT INTO std_master (Id, Image_Name, Is_Active) VALUES
  (1,'std_template_1.png',1),(2,'std_template_2.png',1),(3,'std_template_3.png',1),
  (4,'std_template_4.png',1),(5,'std_template_5.png',1),(6,'std_template_6.png',1);
INSERT INTO std_background_image (Id, STD_Master_Id, BackGround_Image) VALUES
  (1,1,'std_background_1.png'),(2,2,'std_background_2.png'),(3,3,'std_background_3.png'),
  (4,4,'std_background_4.png'),(5,5,'std_background_5.png'),(6,6,'std_background_6.png');
INSERT INTO std_master_details
  (STD_Master_Id, Data_Text, ImageSize, ImageFont, ImageColor, ImagehorizonX, ImageverticalY, ImageFlag, Sort_Order)
SELECT m.Id, l.Data_Text, l.ImageSize, l.ImageFont, l.ImageColor, l.ImagehorizonX, l.ImageverticalY, l.ImageFlag, l.Sort_Order
FROM std_master m
CROSS JOIN (
  SELECT 'Save the Date' AS Data_Text, '36' AS ImageSize, 'Great Vibes' AS ImageFont, '#8B4513' AS ImageColor,
         '50' AS ImagehorizonX, '12' AS ImageverticalY, '3' AS ImageFlag, 1 AS Sort_Order
  UNION ALL SELECT '', '28', 'Playfair Display', '#333333', '50', '30', '2', 2
  UNION ALL SELECT '&', '24', 'Playfair Display', '#333333', '50', '38', '3', 3
  UNION ALL SELECT '', '28', 'Playfair Display', '#333333', '50', '46', '4', 4
  UNION ALL SELECT '', '20', 'Lato', '#555555', '50', '60', '5', 5
  UNION ALL SELECT '', '18', 'Lato', '#555555', '50', '68', '6', 6
  UNION ALL SELECT '', '16', 'Lato', '#777777', '50', '78', '1', 7
  UNION ALL SELECT '', '16', 'Lato', '#777777', '50', '84', '7', 8
) l
ORDER BY m.Id, l.Sort_Order;

-- Countries with currency
INSERT INTO country_master (Id, CountryName, Country_Code, Currency_Code, Currency_Symbol, Dialing_Code) VALUES
  (1,'United Kingdom','GB','GBP','£','+44'),
  (2,'United States','US','USD','$','+1'),
  (3,'India','IN','INR','₹','+91'),
  (4,'Germany','DE','EUR','€','+49'),
  (5,'Australia','AU','AUD','A$','+61');

-- Budget items
INSERT INTO budget_item_master (Id, Item_Name, Color_Name) VALUES
  (1,'Venue','#E57373'),(2,'Catering','#64B5F6'),(3,'Attire','#81C784'),
  (4,'Photography','#FFB74D'),(5,'Decoration','#BA68C8'),(6,'Music','#4DB6AC');

-- ACL modules. For guests (role 4) the code shows modules 3 and 5 only to users in a group, and module 2
-- only to users with a task.
INSERT INTO module_master (Id, Name, Sort_Order) VALUES
  (1,'Occasions',1),(2,'Tasks',2),(3,'Guest List',3),(4,'Photo Album',4),
  (5,'Invitations',5),(6,'Budget',6),(7,'Save The Date',7),(8,'Seating',8);
-- Role -> module rights: couple (1) everything, host (2) all but budget, co-planner (3) planning modules,
-- guest (4) occasions, tasks, guest list, photo album, invitations.
INSERT INTO role_module (Role_Id, Module_Id, Can_View, Can_Edit) VALUES
  (1,1,1,1),(1,2,1,1),(1,3,1,1),(1,4,1,1),(1,5,1,1),(1,6,1,1),(1,7,1,1),(1,8,1,1),
  (2,1,1,1),(2,2,1,1),(2,3,1,1),(2,4,1,1),(2,5,1,1),(2,7,1,1),(2,8,1,1),
  (3,1,1,0),(3,2,1,1),(3,3,1,1),(3,4,1,1),(3,8,1,1),
  (4,1,1,0),(4,2,1,0),(4,3,1,0),(4,4,1,0),(4,5,1,0);
