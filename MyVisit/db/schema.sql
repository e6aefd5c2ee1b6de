-- Every table and column that the SQL in src reads or writes. Times are text, as the code writes them in two forms.
CREATE TABLE thegmt (servergmt VARCHAR(10), mygmt VARCHAR(10));
INSERT INTO thegmt VALUES ('+00:00', '+00:00');
CREATE TABLE emploes (thename VARCHAR(50) PRIMARY KEY, thepass VARCHAR(50), fulname VARCHAR(100), auth INT DEFAULT 0,
  signpass VARCHAR(50), team VARCHAR(50), sign LONGBLOB);
CREATE TABLE branches (id INT PRIMARY KEY, thename VARCHAR(100), property VARCHAR(100), cusid INT);
CREATE TABLE areatreated (thename VARCHAR(100));
CREATE TABLE prposeoftreat (thename VARCHAR(100));
CREATE TABLE inflevel (thename VARCHAR(100));
CREATE TABLE pestiused (thename VARCHAR(100));
CREATE TABLE hygien (thename VARCHAR(100));
CREATE TABLE preparationstatus (thename VARCHAR(100));
CREATE TABLE Repo_Details (thename VARCHAR(200));
CREATE TABLE repo_recomandtion (thename VARCHAR(200));
CREATE TABLE cide (thename VARCHAR(100), kind VARCHAR(1));
CREATE TABLE gen (id INT AUTO_INCREMENT PRIMARY KEY, doit VARCHAR(50), branchid INT, thedate DATE);
CREATE TABLE stations (ID INT AUTO_INCREMENT PRIMARY KEY, branchid INT);
CREATE TABLE secbar (thebar VARCHAR(200), branchid INT, thedate DATE, thetime VARCHAR(20), gk INT, lati VARCHAR(30),
  longi VARCHAR(30), theuser VARCHAR(100), bait VARCHAR(10));
CREATE TABLE reports (kg INT, branchid INT, cusid INT, theuser VARCHAR(100), datein DATE, timein VARCHAR(20), dateout DATE,
  timeout VARCHAR(20), done INT DEFAULT 0, treatment TEXT, areatreated TEXT, purpose TEXT, pests TEXT, inflevel TEXT,
  pesticides TEXT, hygiene TEXT, preparation TEXT, details TEXT, recomandtion TEXT);
CREATE TABLE signeture (gk INT, theimage LONGBLOB, theuser VARCHAR(100), clientnum VARCHAR(50));
CREATE TABLE jobs (id INT AUTO_INCREMENT PRIMARY KEY, team VARCHAR(50), branchid INT, thedate DATE, lati VARCHAR(30), longi VARCHAR(30));
