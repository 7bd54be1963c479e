-- Base, utilisateur et ligne Toto/Tata attendue par ServeurClientUnitTest (SelectOneException)
CREATE DATABASE IF NOT EXISTS Zenvenor;
CREATE USER IF NOT EXISTS 'zenvenor'@'localhost' IDENTIFIED BY 'zenvenor';
CREATE USER IF NOT EXISTS 'zenvenor'@'127.0.0.1' IDENTIFIED BY 'zenvenor';
GRANT ALL PRIVILEGES ON Zenvenor.* TO 'zenvenor'@'localhost';
GRANT ALL PRIVILEGES ON Zenvenor.* TO 'zenvenor'@'127.0.0.1';
USE Zenvenor;
-- Table telle que CoherenceEngine la crée depuis Packets.xml
CREATE TABLE IF NOT EXISTS `personnagehumain` (`login` VARCHAR(255), `password` VARCHAR(255), `privilege` INT) COMMENT = 'Personnage humain';
INSERT INTO personnagehumain (login, password)
  SELECT 'Toto', 'Tata' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM personnagehumain WHERE login = 'Toto' AND password = 'Tata');
